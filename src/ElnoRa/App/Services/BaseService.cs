/*
 * Static helpers send HTTP requests to the configured service and return the response body as a
 * string. Each call builds and disposes its own HttpClient, sets its base address from the static
 * BASEADDRESS and adds a cache-control header in most cases. BASEADDRESS starts with a built-in
 * value and is replaced by the saved service address whenever a BaseService is constructed, so an
 * instance must be created after that setting is stored for later static calls to reach it.
 * Failures surface as exceptions, and PostAsync turns refused answers into exceptions that carry
 * the body.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using ElnoRa.App.Helpers;

namespace ElnoRa.App.Services
{
    public class BaseService
    {
        /// <summary>
        /// Read at the start of each request, so a change affects only later calls.
        /// </summary>
        public static string BASEADDRESS = "http://gym-service.example/";
        /// <summary>
        /// The gym directory that lists every gym and its service address.
        /// </summary>
        public static string DIRECTORYADDRESS = "https://api.gymdirectory.example/";
        public BaseService()
        {
            // Overwrites the static address for all callers; an empty setting makes later requests
            // throw UriFormatException at new Uri.
            BASEADDRESS = Settings.GymServiceRestSettings;
        }


        /// <summary>
        /// Posts param as a UTF-8 JSON body to methodUri relative to BASEADDRESS and returns the
        /// body, or an empty string when the body is blank or whitespace.
        /// </summary>
        public static async Task<string> PostAsync(string methodUri, string param)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                HttpResponseMessage httpResponse = null;
                string result = string.Empty;
                try
                {
                    httpClient.BaseAddress = new Uri(BASEADDRESS);
                    httpClient.DefaultRequestHeaders.Add("Cache-Control", "no-cache");
                    StringContent contentParam = new StringContent(param, Encoding.UTF8, "application/json");
                    httpResponse = await httpClient.PostAsync(methodUri, contentParam);

                    // The body is read before the status is checked, so a refused request's body
                    // reaches the catch below as result.
                    if (httpResponse.Content != null)
                    {
                        result = await httpResponse.Content.ReadAsStringAsync();
                    }
                    httpResponse.EnsureSuccessStatusCode();
                    if (string.IsNullOrWhiteSpace(result))
                    {
                        return string.Empty;
                    }

                    return result;
                }
                catch (Exception exc)
                {
                    // With no answer (a network error or a timeout) the failure itself goes on.
                    // An answer that refused with no body is reported with this fixed
                    // booking-expiry message; otherwise the body is the message.
                    if (httpResponse == null)
                    {
                        // throw; passes on the original exception with its stack trace.
                        throw;
                    }
                    if (string.IsNullOrWhiteSpace(result))
                    {
                        // This message is used for every refused request with an empty body,
                        // whatever the status code or endpoint.
                        throw new Exception("No puedes reservar turnos despues de tu fecha de vencimiento");
                    }
                    else
                    {
                        throw new Exception(result);
                    }
                }
            }
        }

        /// <summary>
        /// Sends a GET to methodUri with param appended after a question mark, so param must
        /// already be an encoded query string without its own leading '?'; an empty param still
        /// adds '?'. With cached true, no cache-control header is sent.
        /// </summary>
        public static async Task<string> GetAsync(string methodUri,string param, bool cached = false, string baseAddress = "")
        {
            using (HttpClient httpClient = new HttpClient())
            {
                HttpResponseMessage httpResponse = null;
                try
                {
                    httpClient.BaseAddress = new Uri(BASEADDRESS);
                    if (!cached)
                    {
                        httpClient.DefaultRequestHeaders.Add("Cache-Control", "no-cache, no-store, max-age=0, must-revalidate");
                    }
                    httpResponse = await httpClient.GetAsync(methodUri + $"?{param}");
                    // A non-success status throws HttpRequestException, which the catch passes on.
                    httpResponse.EnsureSuccessStatusCode();
                    if (httpResponse.Content == null)
                    {
                        return string.Empty;
                    }
                    // Blocks on reading the body to completion; the body is read again below to
                    // return it.
                    if (httpResponse.Content.ReadAsStringAsync().Result == null)
                    {
                        return string.Empty;
                    }
                    return httpResponse.Content.ReadAsStringAsync().Result;
                }
                catch (Exception exc)
                {
                    throw exc;
                }
            }
        }

        /// <summary>
        /// PUTs param as a UTF-8 JSON body and returns the response text, throwing on any
        /// non-success status.
        /// </summary>
        public static async Task<string> PutAsync(string methodUri, string param, bool isGet = false)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    httpClient.BaseAddress = new Uri(BASEADDRESS);
                    httpClient.DefaultRequestHeaders.Add("Cache-Control", "no-cache, no-store, max-age=0, must-revalidate");
                    StringContent contentParam = new StringContent(param, Encoding.UTF8, "application/json");

                    HttpResponseMessage httpResponse = await httpClient.PutAsync(methodUri, contentParam);

                    httpResponse.EnsureSuccessStatusCode();
                    return httpResponse.Content.ReadAsStringAsync().Result;
                }
                catch (Exception exc)
                {
                    throw exc;
                }
            }
        }

        /// <summary>
        /// Sends a DELETE with param as the query string after '?', with no request body; a
        /// non-success status throws.
        /// </summary>
        public static async Task<string> DeleteAsync(string methodUri, string param)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    httpClient.BaseAddress = new Uri(BASEADDRESS);
                    httpClient.DefaultRequestHeaders.Add("Cache-Control", "no-cache, no-store, max-age=0, must-revalidate");

                    HttpResponseMessage httpResponse = await httpClient.DeleteAsync(methodUri + $"?{param}");

                    httpResponse.EnsureSuccessStatusCode();
                    return httpResponse.Content.ReadAsStringAsync().Result;
                }
                catch (Exception exc)
                {
                    throw exc;
                }
            }
        }
        
        /// <summary>
        /// Uploads imagen as one multipart part named by filename in its Content-Disposition, with
        /// param in the query string, and returns the response text; a null imagen makes
        /// ByteArrayContent throw before anything is sent.
        /// </summary>
        public static async Task<string> CallRest(string methodUri, string param, byte[] imagen,string filename)
        {
            using (HttpClient httpClient = new HttpClient())
            {
                try
                {
                    httpClient.BaseAddress = new Uri(BASEADDRESS);
                    httpClient.DefaultRequestHeaders.Add("Cache-Control", "no-cache, no-store, max-age=0, must-revalidate");

                    var formData = new MultipartFormDataContent();
                    //Add to the form
                    var imageContent = new ByteArrayContent(imagen);
                    imageContent.Headers.ContentType = MediaTypeHeaderValue.Parse("multipart/form-data");
                    imageContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment")
                    {
                        FileName =  filename 
                    };
                    formData.Add(imageContent);

                    HttpResponseMessage httpResponse = await httpClient.PostAsync(methodUri + $"?{param}", formData);

                    httpResponse.EnsureSuccessStatusCode();
                    return httpResponse.Content.ReadAsStringAsync().Result;
                }
                catch (Exception exc)
                {
                    throw exc;
                }
            }
        }
      
    }
}
