namespace Lanvetix.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents a lanvetix customer to initialize.
    /// </summary>
    public class CustomerSetup
    {
        /// <summary>
        /// Gets or sets the customer.
        /// </summary>
        public Customer Customer { get; set; }

        /// <summary>
        /// Gets or sets the data sources ids.
        /// </summary>
        public List<string> DataSourceIds { get; set; }

        /// <summary>
        /// Gets or sets the feature ids.
        /// </summary>
        public List<string> FeatureIds { get; set; }

        /// <summary>
        /// Gets or sets the users ids.
        /// </summary>
        public List<string> UserIds { get; set; }
    }
}
