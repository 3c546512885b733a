/*
 * CallAsync invokes the given callback at once, on the calling thread, before returning.
 */
namespace Common.GameLogic.Communication
{
    public static class ArtificalDelayed
    {
        public delegate void CallDelegate();
        public static void CallAsync(CallDelegate del)
        {
            del();
        }
    }
}
