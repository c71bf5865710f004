/*
 * Wraps asynchronous HTTP work in Polly retry policies: up to three retries after the first
 * attempt when a call fails with one of the listed transient exceptions. One overload also retries
 * on a non-success response.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Polly;
using velreZo.CheckPlaca.App.Exceptions;

namespace velreZo.CheckPlaca.App.Services
{

    public static class RetryService
    {
        public static async Task<HttpResponseMessage> ExecuteAsync(Func<Task<HttpResponseMessage>> func)
        {
            // The response overload retries on a non-success status code, HttpRequestException, a
            // WebException with Timeout or NameResolutionFailure, or a TaskCanceledException whose
            // token was not cancelled. When the retries run out on a bad status, Polly returns
            // that last response instead of throwing.
            return await Policy.HandleResult<HttpResponseMessage>(r => { return !r.IsSuccessStatusCode; })
                        .Or<System.Net.Http.HttpRequestException>()
                        .Or<System.Net.WebException>(ex => { return ex.Status == System.Net.WebExceptionStatus.Timeout || ex.Status == System.Net.WebExceptionStatus.NameResolutionFailure; })
                        .Or<TaskCanceledException>(ex => { return !ex.CancellationToken.IsCancellationRequested; })
                        .RetryAsync(3)
                        .ExecuteAsync(func);
        }

        public static async Task<byte[]> ExecuteAsync(Func<Task<byte[]>> func)
        {
            return await Policy.HandleResult<byte[]>(r => { return true; })
                        .Or<System.Net.Http.HttpRequestException>()
                        .Or<System.Net.WebException>(ex => { return ex.Status == System.Net.WebExceptionStatus.Timeout || ex.Status == System.Net.WebExceptionStatus.NameResolutionFailure; })
                        .Or<TaskCanceledException>(ex => { return !ex.CancellationToken.IsCancellationRequested; })
                       .RetryAsync(3)
                       .ExecuteAsync(func);
        }
    }
}
