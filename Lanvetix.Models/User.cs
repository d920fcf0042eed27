using Lanvetix.Models.Attributes;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models
{
    /// <summary>
    /// Provides basic user info without authentication information (e.g. password, hash, salt)
    /// This model represents a user in ZF
    /// </summary>
    public class User : IGroupMember, IIdName
    {
        /// <summary>
        /// Parameterless constructor needed for deserialization and model binding.
        /// </summary>
        public User()
        {
        }

        /// <inheritdoc />
        public DateTime Created { get; set; }
        /// <inheritdoc />
        public string Id { get; set; }
        /// <inheritdoc />
        [Required, StringLength(100)]
        public string FirstName { get; set; }
        /// <inheritdoc />
        [Required, StringLength(100)]
        public string LastName { get; set; }
        /// <inheritdoc />
        [Required, StringLength(100)]
        public string Username { get; set; }
        /// <inheritdoc />
        [Email]
        public string Email { get; set; }
        /// <inheritdoc />
        [Password]
        public string Password { get; set; }
        /// <inheritdoc />
        [JsonIgnore]
        public string PasswordHash { get; set; }
        /// <inheritdoc />
        public bool IsDeleted { get; set; }
        /// <inheritdoc />
        [Required]
        public string TimezoneId { get; set; }
        /// <inheritdoc />
        public string SecurityId { get; set; }
        /// <inheritdoc />
        public ProvisionSource ProvisionSource { get; set; }
        /// <inheritdoc />
        public bool IsNotificationGroupSelectionHiddenAtLogin { get; set; }
        /// <inheritdoc />
        [Required]
        public UserCustomer UserCustomer { get; set; }

        /// <inheritdoc />
        [JsonIgnore]
        public bool IsEvdaToAdmin { get; set; }

        /// <inheritdoc />
        public string Type => "User";

        /// <inheritdoc />
        [JsonIgnore]
        public string Name => this.FirstName + ' ' + this.LastName;
    }
}
