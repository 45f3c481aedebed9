namespace Dungeon {
    using System;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Runtime.Serialization.Json;
    using System.Threading.Tasks;

    /// <summary>
    /// The transport: each call sends the DataContract JSON of its parameters to the service and
    /// reads the DataContract JSON of the answer. The environment variable DUNGEON_SERVICE_URI, when
    /// set, replaces ServiceUri. Transport failures surface as WebException, which the app's
    /// unobserved-task handler expects.
    /// </summary>
    public partial class RestService {

        private static readonly HttpClient s_httpClient = new HttpClient();

        private static async Task<HttpResponseMessage> SendAsync<TParams>(string resourceUrl, string method, TParams parameters) {
            string baseUri = Environment.GetEnvironmentVariable("DUNGEON_SERVICE_URI") ?? ServiceUri;
            var request = new HttpRequestMessage(new HttpMethod(method), baseUri.TrimEnd('/') + resourceUrl);
            request.Content = new ByteArrayContent(ToByteArrayUsingJsonContractSer(parameters));
            request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            try {
                HttpResponseMessage response = await s_httpClient.SendAsync(request);
                response.EnsureSuccessStatusCode();
                return response;
            }
            catch (HttpRequestException e) {
                throw new WebException(e.Message, e);
            }
        }

        private static async Task<TResult> CallWebInvokeMethod<TResult, TParams>(string resourceUrl, string method, TParams parameters) {
            using (HttpResponseMessage response = await SendAsync(resourceUrl, method, parameters)) {
                var serializer = new DataContractJsonSerializer(typeof(TResult));
                return (TResult)serializer.ReadObject(await response.Content.ReadAsStreamAsync());
            }
        }

        private static async Task CallVoidWebInvokeMethod<TParams>(string resourceUrl, string method, TParams parameters) {
            using (await SendAsync(resourceUrl, method, parameters)) {
            }
        }
    }
}
