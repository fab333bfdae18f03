/*
 * An exception with an HTTP status code that is ResetContent for the message constructor, or is
 * passed in explicitly alongside a message.
 */
using System;
using System.Net;

namespace BRARETEC.Mobile.POS.Exceptions
{
    public class SessionException : Exception
    {
        public HttpStatusCode HttpCode { get; set; }

        public SessionException(string message, Exception innerException = null) : base(message, innerException)
        {
            HttpCode = HttpStatusCode.ResetContent;
        }

        public SessionException(string message, HttpStatusCode httpCode) : base(message)
        {
            HttpCode = httpCode;
        }
    }
}
