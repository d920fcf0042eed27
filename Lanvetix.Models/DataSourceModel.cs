namespace Lanvetix.Models
{
    using Lanvetix.Models.Attributes;
    using System.Collections.Generic;

    /// <summary>
    /// Represents a data source model.
    /// </summary>
    public class DataSourceModel : BaseModel
    {
        /// <summary>
        /// Gets or sets the list of fields available in the model.
        /// </summary>
        [RequiredList]
        [ValidateObject]
        public List<DataSourceModelField> Fields { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this data source model has been deleted.
        /// </summary>
        public bool IsDeleted { get; set; }
    }
}
