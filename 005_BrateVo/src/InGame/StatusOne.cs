using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// One status a character has: its values (slot 0 the turns it lasts) and the turns elapsed
    /// since it was applied. A status lasting ushort.MaxValue turns never runs out.
    /// </summary>
    public class StatusOne
    {
        public StatusOne(StatusType statusType, int[] values, int elapsedTurns = 0)
        {
            StatusType = statusType;
            Values = values;
            ElapsedTurns = elapsedTurns;
        }

        public StatusType StatusType { get; private set; }
        public int[] Values { get; private set; }
        public int ElapsedTurns { get; private set; }
        public int Turns { get { return SafeGetValue(0, 0); } }
        public bool IsPermanent { get { return Turns >= ushort.MaxValue; } }
        public int RemainingTurns { get { return Turns - ElapsedTurns; } }

        public int SafeGetValue(int index, int defaultValue)
        {
            return index >= 0 && index < Values.Length ? Values[index] : defaultValue;
        }

        /// <summary>
        /// Counts one turn; true when the status has run out.
        /// </summary>
        public bool ElapseTurn()
        {
            if (IsPermanent)
            {
                return false;
            }
            ElapsedTurns++;
            return RemainingTurns <= 0;
        }
    }
}
