using System.Net;

namespace EvdaTo.Mobile.Models.Exceptions
{
    /// <summary>
    /// The API refused the session's token (or the password): status 401. Derives from
    /// ApiException, so handlers catching ApiException and checking StatusCode see it too.
    /// </summary>
    public class UnauthorizedException : ApiException
    {
        public UnauthorizedException(string message) : base(HttpStatusCode.Unauthorized, message)
        {
        }
    }
}
