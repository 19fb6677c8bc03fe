using System;

namespace InGame
{
    /// <summary>
    /// What the Awakening status adds: its slots 1 and 2 are the percentages by which offense
    /// and defense rise (none without the status).
    /// </summary>
    public class AwakeningStatusBonus
    {
        public static readonly AwakeningStatusBonus None = new AwakeningStatusBonus(0, 0);

        public AwakeningStatusBonus(int offensePercent, int defensePercent)
        {
            OffensePercent = offensePercent;
            DefensePercent = defensePercent;
        }

        public int OffensePercent { get; private set; }
        public int DefensePercent { get; private set; }

        public int ApplyToOffense(int offense)
        {
            return offense + offense * Math.Max(0, OffensePercent) / 100;
        }

        public int ApplyToDefense(int defense)
        {
            return defense + defense * Math.Max(0, DefensePercent) / 100;
        }
    }
}
