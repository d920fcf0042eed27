using System;
using System.Net;

namespace EvdaTo.Mobile.Models.Exceptions
{
    /// <summary>
    /// A call to the platform's API answered with a failure status. Message holds the server's
    /// text when it sent one, else the status's reason phrase.
    /// </summary>
    public class ApiException : Exception
    {
        public ApiException(HttpStatusCode statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; }
    }
}
