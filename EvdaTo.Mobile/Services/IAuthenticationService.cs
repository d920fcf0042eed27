using System.Threading.Tasks;

namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// Logs in with a username, password and company code, or through an external provider, using a
    /// URL fetched per company code and a result URL passed back for processing.
    /// </summary>
    public interface IAuthenticationService
    {
        Task<string> GetExternalLoginProviderUrlAsync(string companyCode);
        Task LoginAsync(string username, string password, string companyCode);
        Task LogoutAsync();
        Task ProcessExternalLoginAsync(string url);
    }
}
