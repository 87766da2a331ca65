namespace Brimeto.GNSSDirect.Internal
{
    /// <summary>
    /// Two values kept together, each of which can be replaced.
    /// </summary>
    internal sealed class Pair<TFirst, TSecond>
    {
        public Pair(TFirst first, TSecond second)
        {
            First = first;
            Second = second;
        }

        public TFirst First { get; set; }

        public TSecond Second { get; set; }
    }
}
