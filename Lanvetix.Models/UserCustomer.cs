using Lanvetix.Models.Attributes;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Lanvetix.Models
{
    /// <summary>
    /// One user's membership in one customer, holding the location scope, groups, profile and
    /// access flags.
    /// </summary>
    public class UserCustomer
    {
        /// <summary>
        /// The Customer the User relates to.
        /// </summary>
        [Required]
        public string CustomerId { get; set; }
        /// <summary>
        /// The Location this User may access
        /// </summary>
        [Required]
        public string LocationHierarchyId { get; set; }
        /// <summary>
        /// List of the GroupIds the User belongs to
        /// </summary>
        [DistinctList]
        public List<string> GroupIds { get; set; }
        /// <summary>
        /// This instance of UserCustomer is marked as deleted
        /// </summary>
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Id of the UserProfile this user belongs to
        /// Refers to an Entity with the Profile Type
        /// </summary>
        [Required]
        public string ProfileId { get; set; }
        /// <summary>
        /// This User's current preference on if they receive email updates related to their account at the Customer
        /// </summary>
        public bool DoesReceiveNotificationEmails { get; set; }
        /// <summary>
        /// Date and time the User last logged into this Customer
        /// </summary>
        public DateTime? LastLogin { get; set; }

        /// <summary>
        /// Enables the Administrative tools inside ZF
        /// </summary>
        public bool HasAdministrativeAccess { get; set; }

        /// <summary>
        /// All CommunicationDevices associated with this User
        /// </summary>
        public List<CommunicationDevice> CommunicationDevices { get; set; }
    }
}
