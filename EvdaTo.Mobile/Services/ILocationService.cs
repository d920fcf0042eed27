using Lanvetix.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// Returns all locations as a list, asynchronously, with no filter arguments.
    /// </summary>
    public interface ILocationService
    {
        Task<List<Location>> GetLocationsAsync();
    }
}
