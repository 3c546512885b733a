/*
 * Small generic holders for two, three or four values. Tuple is fixed once constructed because its
 * setters are private. Tuple3 and Tuple4 have public setters and a parameterless constructor that
 * leaves every value at its default. Inside this namespace, the unqualified name Tuple resolves to
 * this class rather than System.Tuple.
 */
namespace Cyrevio.GameLogic.Model.Advanced
{
    public class Tuple<T, U>
    {
        public Tuple(T fst, U snd)
        {
            this.Fst = fst;
            this.Snd = snd;
        }

        public T Fst
        {
            get;
            private set;
        }

        public U Snd
        {
            get;
            private set;
        }
    }

    public class Tuple3<T, U, V>
    {
        public Tuple3()
        {
        }

        public Tuple3(T fst, U snd, V thrd)
        {
            Fst = fst;
            Snd = snd;
            Thrd = thrd;
        }


        public T Fst
        {
            get;
            set;
        }

        public U Snd
        {
            get;
            set;
        }

        public V Thrd
        {
            get;
            set;
        }
    }

    public class Tuple4<T, U, V, W>
    {
        public Tuple4()
        {
        }

        public Tuple4(T fst, U snd, V thrd, W frth)
        {
            Fst = fst;
            Snd = snd;
            Thrd = thrd;
            Frth = frth;
        }


        public T Fst
        {
            get;
            set;
        }

        public U Snd
        {
            get;
            set;
        }

        public V Thrd
        {
            get;
            set;
        }

        public W Frth
        {
            get;
            set;
        }
    }
}
