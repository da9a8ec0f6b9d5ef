using System;

namespace dralaVia.Mobile.Core.WebServices.Exceptions
{
    /// <summary>
    /// A failed API call. BodyString holds the reply body when the server sent one.
    /// </summary>
    public class ApiException : Exception
    {
        public ApiException(string message) : base(message) { }

        public ApiException(string message, Exception inner) : base(message, inner) { }

        public string BodyString { get; set; }
    }

    /// <summary>401</summary>
    public class ApiUnauthorizedException : ApiException
    {
        public ApiUnauthorizedException(string message) : base(message) { }
    }

    /// <summary>403</summary>
    public class ApiForbiddenException : ApiException
    {
        public ApiForbiddenException(string message) : base(message) { }
    }

    /// <summary>404</summary>
    public class ApiNotFoundException : ApiException
    {
        public ApiNotFoundException(string message) : base(message) { }
    }

    /// <summary>409</summary>
    public class ApiConflictException : ApiException
    {
        public ApiConflictException(string message) : base(message) { }
    }

    /// <summary>503</summary>
    public class ApiUnavailableException : ApiException
    {
        public ApiUnavailableException(string message) : base(message) { }
    }

    /// <summary>
    /// The call was cancelled without the caller asking for it (the request timed out).
    /// </summary>
    public class ApiTimeoutException : ApiException
    {
        public ApiTimeoutException(string message, Exception inner) : base(message, inner) { }
    }
}
