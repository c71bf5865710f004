/*
 * Exception raised by EnsureSuccessStatusCodeAsync for a failed HTTP reply; it keeps the status
 * code and uses the response body as its message.
 */
using System;
using System.Net;

namespace velreZo.CheckPlaca.App.Exceptions
{
    public class SimpleHttpResponseException : Exception
    {
        public SimpleHttpResponseException(HttpStatusCode statusCode, string content) : base(content)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; private set; }
    }
}
