using System;

namespace NORDALIN
{
    /// <summary>
    /// A request the ECM server refused; StatusCode is the HTTP status (403 when the document is
    /// already locked by an open draft version).
    /// </summary>
    public class EcmException : Exception
    {
        public EcmException(int statusCode, string message) : base(message)
        {
            StatusCode = statusCode;
        }

        public int StatusCode { get; }
    }
}
