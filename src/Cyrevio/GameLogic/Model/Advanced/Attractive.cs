/*
 * Immutable pairing of a value with a numeric attraction score; the element type of
 * AttractiveList.
 */
namespace Cyrevio.GameLogic.Model.Advanced
{
    public class Attractive<T>
    {
        public Attractive(T value, double attraction)
        {
            this.Value = value;
            this.Attraction = attraction;
        }
        
        public T Value { get; private set; }
        public double Attraction { get; private set; }
    }
}
