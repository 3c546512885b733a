// Replacement for the Apache Thrift runtime (stubs/Thrift): a transport over a memory buffer.
using System.IO;

namespace Thrift.Transport
{
    internal class TMemoryBuffer : TTransport
    {
        readonly MemoryStream stream;

        public TMemoryBuffer()
        {
            stream = new MemoryStream();
        }

        internal TMemoryBuffer(byte[] buf)
        {
            // Read-only in this stub, so Write on a buffer built from bytes throws
            // NotSupportedException, where Thrift's own buffer lets those bytes be overwritten.
            stream = new MemoryStream(buf, false);
        }

        public override int Read(byte[] buf, int off, int len)
        {
            return stream.Read(buf, off, len);
        }

        public override void Write(byte[] buf, int off, int len)
        {
            stream.Write(buf, off, len);
        }

        internal byte[] GetBuffer()
        {
            return stream.ToArray();
        }
    }
}
