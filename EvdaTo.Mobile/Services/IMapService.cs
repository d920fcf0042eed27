using Lanvetix.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// Lists every map or fetches one map by its id; both calls are asynchronous.
    /// </summary>
    public interface IMapService
    {
        Task<List<Map>> GetMapsAsync();
        Task<Map> GetMapAsync(string mapId);

    }
}
