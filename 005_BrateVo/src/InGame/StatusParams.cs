namespace InGame
{
    /// <summary>
    /// How a status is applied: Values[0] is its length in turns, the rest are values of its own
    /// (for example a percentage in slot 1).
    /// </summary>
    public class StatusParams
    {
        public StatusParams(int turns)
            : this(new[] { turns })
        {
        }

        public StatusParams(int[] values)
        {
            Values = values ?? new int[0];
        }

        public int[] Values { get; private set; }
        public int Turns { get { return Values.Length > 0 ? Values[0] : 0; } }
    }
}
