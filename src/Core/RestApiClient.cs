/*
 * Posts an object as JSON and reads a JSON response, using one naming policy for both directions;
 * a single static HttpClient is shared by all instances.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace ET.Core.Connectors.RestApiClient
{
    public class RestApiClient
    {
        private static readonly HttpClient HttpClient = new HttpClient();

        private readonly JsonSerializerOptions jsonSerializerOptions;

        public RestApiClient(bool useCamelCase)
        {
            // A null policy keeps property names exactly as declared.
            jsonSerializerOptions = new JsonSerializerOptions { PropertyNamingPolicy = useCamelCase ? JsonNamingPolicy.CamelCase : null };
        }

        public async Task<TResponse> PostAsync<TRequest, TResponse>(TRequest data, string url, string token = null, CancellationToken cancellationToken = default, Dictionary<string, string> headers = null)
        {
            using var request = new HttpRequestMessage(HttpMethod.Post, url)
            {
                Content = new StringContent(JsonSerializer.Serialize(data, jsonSerializerOptions), Encoding.UTF8, "application/json")
            };
            foreach (var header in headers)
            {
                request.Headers.Add(header.Key, header.Value);
            }

            using var response = await HttpClient.SendAsync(request, cancellationToken);
            response.EnsureSuccessStatusCode();
            // Deserializes with the same options, so response keys must match the policy-adjusted
            // property names.
            return await response.Content.ReadFromJsonAsync<TResponse>(jsonSerializerOptions, cancellationToken);
        }
    }
}
