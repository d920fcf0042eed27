namespace Lanvetix.Models
{
    /// <inheritdoc />
    public class IdName : IIdName
    {
        /// <inheritdoc />
        public string Id { get; set; }

        /// <inheritdoc />
        public string Name { get; set; }
    }
}
