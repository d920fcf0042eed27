using System.Net.Http;
using System.Threading.Tasks;

namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// HTTP access by request URI. GET returns a typed result and takes an hours value and a
    /// forceRefresh flag, which default to 1 and false. POST and PUT each come in a raw
    /// HttpResponseMessage form and a typed form; POST also has forms without a payload. ClearCache
    /// sits alongside these calls.
    /// </summary>
    public interface IDataService
    {
        Task<T> GetAsync<T>(string requestUri, int hours = 1, bool forceRefresh = false);

        Task<HttpResponseMessage> PostAsync(string requestUri);

        Task<T> PostAsync<T>(string requestUri);

        Task<HttpResponseMessage> PostAsync(string requestUri, object payload);

        Task<T> PostAsync<T>(string requestUri, object payload);

        Task<HttpResponseMessage> PutAsync(string requestUri, object payload);

        Task<T> PutAsync<T>(string requestUri, object payload);

        void ClearCache();
    }
}
