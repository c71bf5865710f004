/*
 * Unlike HttpResponseMessage.EnsureSuccessStatusCode, this status check reads the response body
 * first and throws SimpleHttpResponseException with that text as the message. A reply without
 * content gives a null message. The content is disposed before the exception is thrown.
 */
using System.Net.Http;
using System.Threading.Tasks;
using velreZo.CheckPlaca.App.Exceptions;

namespace velreZo.CheckPlaca.App.Extensions
{
    public static class HttpResponseMessageExtensions
    {
        public static async Task EnsureSuccessStatusCodeAsync(this HttpResponseMessage response)
        {
            if (response.IsSuccessStatusCode)
                return;

            var content = response.Content == null ? null : await response.Content.ReadAsStringAsync();
            response.Content?.Dispose();

            throw new SimpleHttpResponseException(response.StatusCode, content);
        }
    }
}
