using Lanvetix.Models;
using System.Threading.Tasks;

namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// Fetches a single Binary by its string id, asynchronously.
    /// </summary>
    public interface IBinaryService
    {
        Task<Binary> GetBinaryByIdAsync(string id);
    }
}
