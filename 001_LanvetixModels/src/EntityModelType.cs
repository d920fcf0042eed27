namespace Lanvetix.Models
{
    public enum EntityModelType
    {
        None,
        Location,
        Map,
        Tag,
        People,
        Things,
        System,
        EnvironmentalMonitoring
    }
}
