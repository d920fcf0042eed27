/*
 * Exception that carries a logout URL. It passes no message to the base Exception.
 */
using System;

namespace Lanvetix.Models.Exceptions
{
    public class ExternalLogoutRequiredException : Exception
    {
        public string LogoutUrl { get; }
        public ExternalLogoutRequiredException(string logoutUrl)
        {
            LogoutUrl = logoutUrl;
            
        }
    }
}
