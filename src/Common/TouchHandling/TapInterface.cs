namespace Common.TouchHandling
{
    /// <summary>A scene object that reacts when the player taps it.</summary>
    public interface TapInterface
    {
        void Tapped();
    }
}
