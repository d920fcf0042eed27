namespace Lanvetix.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents a Base model.
    /// </summary>
    [Serializable]
    public abstract class BaseModel : IIdName
    {
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [Required]
        [StringLength(100)]
        public string Name { get; set; }
    }
}
