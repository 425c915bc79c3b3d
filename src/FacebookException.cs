/*
 * Defines the exception FacebookManager throws when the SDK is not initialized or a web request
 * fails. The parameterless form uses the message "Error".
 */
using System;
using System.Runtime.Serialization;

public class FacebookException : Exception
{
    public FacebookException()
        : base("Error")
    {        
    }

    public FacebookException(string message)
        : base(message)
    {
    }

    public FacebookException(string message, Exception innerException)
        : base(message, innerException)
    {
    }

    protected FacebookException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }
}
