namespace Zennolia.helpers
{
    public static class splForm
    {
        /// <summary>A pair handed to the property grid as one value, e.g. a property and its data.</summary>
        public class Pair<T1, T2>
        {
            public Pair(T1 item1, T2 item2)
            {
                Item1 = item1;
                Item2 = item2;
            }

            public T1 Item1 { get; }
            public T2 Item2 { get; }

            public override string ToString() => "(" + typeof(T2).Name + ")";
        }
    }
}
