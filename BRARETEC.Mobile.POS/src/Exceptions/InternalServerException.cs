/*
 * An exception carrying an HTTP status code, set to ResetContent by the message constructor or
 * passed explicitly, without an inner exception, by the other.
 */
using System;
using System.Net;

namespace BRARETEC.Mobile.POS.Exceptions
{
    public class InternalServerException : Exception
    {
        public InternalServerException(string message, Exception innerException = null) : base(message, innerException)
		{
            HttpCode = HttpStatusCode.ResetContent;
		}

        public InternalServerException(string message, HttpStatusCode httpCode) : base(message)
        {
            HttpCode = httpCode;
        }

        public HttpStatusCode HttpCode { get; set; }
    }
}
