namespace Lanvetix.Models
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents a binary object.
    /// </summary>
    public class Binary : BaseModel
    {
        /// <summary>
        /// Gets or sets the content type.
        /// </summary>
        [Required]
        public string ContentType { get; set; }

        /// <summary>
        /// Gets or sets the file extension.
        /// </summary>
        [Required]
        public string FileExtension { get; set; }

        /// <summary>
        /// Gets or sets the binary data.
        /// </summary>
        [Required]
        public byte[] Data { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the model is deleted.
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets the descriptor.
        /// </summary>
        public Descriptor Descriptor { get; set; }
    }
}
