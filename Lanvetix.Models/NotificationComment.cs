namespace Lanvetix.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Represents a notification comment.
    /// </summary>
    public class NotificationComment
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the user identifier.
        /// </summary>
        [Required]
        public string UserId { get; set; }

        /// <summary>
        /// Gets or sets the user's full name.
        /// </summary>
        public string UserFullName { get; set; }

        /// <summary>
        /// Gets or sets the created.
        /// </summary>
        public DateTime Created { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        [Required]
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the type of comment.
        /// </summary>
        public CommentType Type { get; set; }
    }
}
