/*
 * Defines an exception for an invalid fax number; each constructor passes its arguments unchanged
 * to ApplicationException.
 */
using System;
using System.Runtime.Serialization;

namespace AlbeBex.EngineProcessor.Code.Exceptions
{
    public class InvalidFaxNumberException : ApplicationException
    {
        public InvalidFaxNumberException() : base() { }
        public InvalidFaxNumberException(string message) : base(message) { }
        public InvalidFaxNumberException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Serialization constructor, so the base class can restore the message and inner exception
        /// when the exception is deserialized.
        /// </summary>
        public InvalidFaxNumberException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
