using System;
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models
{
    /// <summary>
    /// A login session. Token, CustomerId, LocationHierarchyId and UserId are required for
    /// validation to pass.
    /// </summary>
    public class UserSession
    {
        /// <summary>
        /// Id is not required, so it may be empty before the session is stored.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Expected Token must be a Json Web Token (JWT).
        /// </summary>
        [Required]
        public string Token { get; set; }

        /// <summary>
        /// The expire date and time for the token.
        /// </summary>
        public DateTime ExpirationDateTime { get; set; }

        /// <summary>
        /// Customer external id from login request.
        /// </summary>
        [Required]
        public string CustomerId { get; set; }

        /// <summary>
        /// Location hierarchy level from login request
        /// </summary>
        [Required]
        public string LocationHierarchyId { get; set; }

        /// <summary>
        /// User Id that token is associated with
        /// </summary>
        [Required]
        public string UserId { get; set; }

        /// <summary>
        /// Optional mobile device application
        /// </summary>
        public MobileDevice MobileDevice { get; set; }

        /// <summary>
        /// Access Token used by service for requests.
        /// </summary>
        public string ExternalSessionToken { get; set; }
    }
}
