// Replacement for the Apache Thrift runtime (stubs/Thrift): what every generated model class implements.
namespace Thrift.Protocol
{
    public interface TAbstractBase
    {
        void Write(TProtocol oprot);
    }

    public interface TBase : TAbstractBase
    {
        void Read(TProtocol iprot);
    }
}
