namespace Lanvetix.Models
{
    /// <summary>
    /// Represents an email attachment.
    /// </summary>
    public class EmailAttachment
    {
        /// <summary>
        /// Gets or sets the mime type.
        /// </summary>
        public string MimeType { get; set; }

        /// <summary>
        /// Gets or sets the attachment data.
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// Gets or sets the attachment name.
        /// </summary>
        public string Name { get; set; }
    }
}
