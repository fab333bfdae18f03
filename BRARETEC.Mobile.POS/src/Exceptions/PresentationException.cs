/*
 * An exception type with only the standard message and message-plus-inner-exception constructors,
 * adding no members of its own.
 */
using System;

namespace BRARETEC.Mobile.POS.Exceptions
{
    public class PresentationException : Exception
    {
        public PresentationException(string message) : base(message)
        {
        }

        public PresentationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
