// Replacement for the Apache Thrift runtime (stubs/Thrift): the byte stream a protocol writes to and reads from.
namespace Thrift.Transport
{
    internal abstract class TTransport
    {
        public abstract int Read(byte[] buf, int off, int len);

        public abstract void Write(byte[] buf, int off, int len);

        internal void ReadAll(byte[] buf, int off, int len)
        {
            int got = 0;
            while (got < len)
            {
                int read = Read(buf, off + got, len - got);
                if (read <= 0)
                    throw new TException("Cannot read " + len + " bytes: the data ends after " + got);
                got += read;
            }
        }
    }
}
