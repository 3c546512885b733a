namespace Cyrevio.GameLogic.Rules
{
    /// <summary>The null test the rules call on optional parts of an action state (BaseRobberRule).</summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// True for any non-null reference. A boxed value type is never null here.
        /// </summary>
        public static bool IsNotNull(this object value)
        {
            return value != null;
        }
    }
}
