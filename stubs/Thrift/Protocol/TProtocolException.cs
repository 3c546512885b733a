// Replacement for the Apache Thrift runtime (stubs/Thrift): the error a protocol or a generated Read throws on bad data.
namespace Thrift.Protocol
{
    public class TProtocolException : TException
    {
        public const int INVALID_DATA = 1;
        internal const int NEGATIVE_SIZE = 2;

        public TProtocolException(int type) : this(type, "Thrift protocol error " + type)
        {
        }

        internal TProtocolException(int type, string message) : base(message)
        {
            Type = type;
        }

        internal int Type { get; private set; }
    }
}
