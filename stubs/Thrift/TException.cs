// Replacement for the Apache Thrift runtime (stubs/Thrift): the base of the exceptions the protocol throws.
using System;

namespace Thrift
{
    public class TException : Exception
    {
        internal TException(string message) : base(message)
        {
        }
    }
}
