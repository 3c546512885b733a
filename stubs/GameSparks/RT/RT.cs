// Replacement for the GameSparks SDK (stubs/GameSparks): the real-time layer's data types. The stand-in service finds
// no matches, so no real-time packet ever arrives; RTData is the (empty) payload that a session sends.
using System;

namespace GameSparks.RT
{
    public static class GameSparksRT
    {
        public enum DeliveryIntent
        {
            UNRELIABLE = 1
        }
    }

    public interface IRTData { }

    public class RTData : IRTData, IDisposable
    {
        public static RTData Get() { return new RTData(); }

        void IDisposable.Dispose() { }
    }

    public class RTPacket
    {
        public int OpCode { get; private set; }

        public int Sender { get; private set; }
    }
}
