/*
 * Performs an HTTP GET on a base URL plus a relative path and deserializes the JSON body into T.
 * An empty path, a non-200 status, a network error or a parse error all yield default(T), null for
 * reference types, so callers treat null as failure.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace NordeTro.Services
{
    public class ServiceClient
    {
        public async Task<T> GetListAllWithParam<T>(string BaseUrl, string where)
        {


            try
            {
                // An empty path would request the base URL itself, so it returns default instead.
                if (string.IsNullOrEmpty(where))
                {
                    Console.WriteLine("where empty");
                    return default(T);
                }

                // A new HttpClient is made and disposed per call. The path is resolved against
                // BaseAddress, so BaseUrl needs a trailing slash for its last segment to be kept.
                using (HttpClient client = new HttpClient { BaseAddress = new Uri(BaseUrl) })
                using (HttpResponseMessage response = await client.GetAsync(where))
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var content = await response.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<T>(content);

                }
            }
            catch (Exception)
            {
                return default(T);
            }
            // Reached for any status other than 200, including other 2xx codes.
            return default(T);
        }
    }

}
