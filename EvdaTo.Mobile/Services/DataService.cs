/*
 * Sends every REST API call through one shared HttpClient, adding the bearer token and a JSON
 * body, and turns failure statuses into typed exceptions. GET answers are kept as raw JSON in the
 * MonkeyCache barrel and served from there until they expire, unless the caller forces a refresh;
 * POST and PUT never use the cache. The typed overloads read, dispose and deserialize the response
 * with the shared settings. The untyped overloads hand the response to the caller, who must
 * dispose it.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Lanvetix.Models.Exceptions;
using MonkeyCache.FileStore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using EvdaTo.Mobile.Models.Exceptions;

namespace EvdaTo.Mobile.Services
{
    /// <summary>
    /// Calls the platform's REST API at the session's BaseApiUrl with its token as a bearer token.
    /// GET answers are kept in the cache under their absolute URL.
    /// </summary>
    public class DataService : IDataService
    {
        /// <summary>
        /// TypeNameHandling.Auto writes and reads $type for members whose declared type differs
        /// from the actual one, so requests and answers must both use these settings.
        /// </summary>
        public static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto
        };

        /// <summary>
        /// A single static HttpClient serves every instance, so connections are reused rather than
        /// opened per request.
        /// </summary>
        private static readonly HttpClient HttpClient = new HttpClient();

        private readonly ISessionService sessionService;

        public DataService()
        {
            sessionService = DependencyService.Get<ISessionService>();
        }

        public async Task<T> GetAsync<T>(string requestUri, int hours = 1, bool forceRefresh = false)
        {
            var url = GetAbsoluteUrl(requestUri);

            // The raw JSON is cached, so reading it back keeps the same serializer settings.
            if (!forceRefresh && Barrel.Current.Exists(url) && !Barrel.Current.IsExpired(url))
            {
                // A cached answer is returned without any request. hours sets how long a fresh
                // answer stays valid, one hour by default. A failed request throws before Add and
                // leaves the cache unchanged.
                return Deserialize<T>(Barrel.Current.Get<string>(url));
            }

            var json = await ReadContentAsync(await SendAsync(HttpMethod.Get, url, null));
            Barrel.Current.Add(url, json, TimeSpan.FromHours(hours));

            return Deserialize<T>(json);
        }

        public Task<HttpResponseMessage> PostAsync(string requestUri)
        {
            return SendAsync(HttpMethod.Post, GetAbsoluteUrl(requestUri), null);
        }

        public Task<T> PostAsync<T>(string requestUri)
        {
            return PostAsync<T>(requestUri, null);
        }

        public Task<HttpResponseMessage> PostAsync(string requestUri, object payload)
        {
            return SendAsync(HttpMethod.Post, GetAbsoluteUrl(requestUri), payload);
        }

        public async Task<T> PostAsync<T>(string requestUri, object payload)
        {
            return Deserialize<T>(await ReadContentAsync(await PostAsync(requestUri, payload)));
        }

        public Task<HttpResponseMessage> PutAsync(string requestUri, object payload)
        {
            return SendAsync(HttpMethod.Put, GetAbsoluteUrl(requestUri), payload);
        }

        public async Task<T> PutAsync<T>(string requestUri, object payload)
        {
            return Deserialize<T>(await ReadContentAsync(await PutAsync(requestUri, payload)));
        }

        public void ClearCache()
        {
            Barrel.Current.EmptyAll();
        }

        private string GetAbsoluteUrl(string requestUri)
        {
            // A base ending in /api/ plus customers/1/maps gives .../api/customers/1/maps. A base
            // ending in /api without the slash would lose the api segment, so BaseApiUrl must end
            // with a slash.
            return new Uri(new Uri(sessionService.BaseApiUrl), requestUri).ToString();
        }

        private static T Deserialize<T>(string json)
        {
            // An empty or missing body gives default(T), which is null for reference types.
            return string.IsNullOrEmpty(json) ? default : JsonConvert.DeserializeObject<T>(json, JsonSettings);
        }

        private static async Task<string> ReadContentAsync(HttpResponseMessage response)
        {
            using (response)
            {
                // Disposing the response here means callers of the typed overloads never need to.
                return response.Content == null ? null : await response.Content.ReadAsStringAsync();
            }
        }

        /// <summary>
        /// Sends the request and returns a successful response; a failure status raises
        /// UnauthorizedException (401), ExternalLogoutRequiredException (409 naming a LogoutUrl)
        /// or ApiException.
        /// </summary>
        private async Task<HttpResponseMessage> SendAsync(HttpMethod method, string url, object payload)
        {
            var request = new HttpRequestMessage(method, url);
            var token = sessionService.AuthenticationToken;
            if (token != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }

            if (payload != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(payload, JsonSettings), Encoding.UTF8, "application/json");
            }

            var response = await HttpClient.SendAsync(request);
            if (response.IsSuccessStatusCode)
            {
                return response;
            }

            var body = await ReadContentAsync(response);
            var message = string.IsNullOrWhiteSpace(body) ? response.ReasonPhrase : body;

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new UnauthorizedException(message);
            }

            // A 409 whose body is not a JSON object with a string LogoutUrl falls through to
            // ApiException.
            if (response.StatusCode == HttpStatusCode.Conflict && GetLogoutUrl(body) is string logoutUrl)
            {
                throw new ExternalLogoutRequiredException(logoutUrl);
            }

            throw new ApiException(response.StatusCode, message);
        }

        private static string GetLogoutUrl(string body)
        {
            if (string.IsNullOrEmpty(body))
            {
                return null;
            }

            try
            {
                // A body that is not a JSON object throws JsonException and gives null. A
                // LogoutUrl that is missing or not a string also gives null.
                return (JObject.Parse(body)["LogoutUrl"] as JValue)?.Value as string;
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
