/*
 * An exception carrying an HTTP status code, InternalServerError when built from a message and
 * optional inner exception, or an explicit code passed with a message alone.
 */
using System;
using System.Net;

namespace BRARETEC.Mobile.POS.Exceptions
{
    public class ServiceCommunicationException : Exception
    {
        public HttpStatusCode HttpCode { get; set; }

        public ServiceCommunicationException(string message, Exception innerException = null) : base(message, innerException)
        {
            HttpCode = HttpStatusCode.InternalServerError;   
        }

        public ServiceCommunicationException(string message, HttpStatusCode httpCode) : base(message)
        {
            HttpCode = httpCode;
        }
    }
}
