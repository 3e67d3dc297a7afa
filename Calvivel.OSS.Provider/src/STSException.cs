/*
 * Raised when the token service reports a failed credential request.
 */
using System;

namespace Calvivel.OSS.Provider
{
    /// <summary> STS异常 </summary>
    public class STSException : Exception
    {
        public STSException() { }
        public STSException(string message) : base(message) { }
    }
}
