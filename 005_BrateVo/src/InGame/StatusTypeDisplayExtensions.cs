using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Status rules of the dungeon's skills: which statuses a new application may replace, and
    /// the names shown in the message log.
    /// </summary>
    public static class StatusTypeDisplayExtensions
    {
        /// <summary>
        /// The value-bearing boosts take the newest values; any other status already present
        /// stays as it is.
        /// </summary>
        public static bool CanOverwrite(this StatusType statusType)
        {
            switch (statusType)
            {
                case StatusType.OffenseUp:
                case StatusType.DefenseUp:
                case StatusType.Awakening:
                case StatusType.Adversity:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The status's name for messages; empty for statuses that are not announced.
        /// </summary>
        public static string GetDisplayName(this StatusType statusType)
        {
            switch (statusType)
            {
                case StatusType.Adversity: return TermDefinition.DungeonPage.StatusType_Adversity;
                case StatusType.Awakening: return TermDefinition.DungeonPage.StatusType_Awakening;
                case StatusType.Blindness: return TermDefinition.DungeonPage.StatusType_Blindness;
                case StatusType.Confusion: return TermDefinition.DungeonPage.StatusType_Confusion;
                case StatusType.DeepSleep: return TermDefinition.DungeonPage.StatusType_DeepSleep;
                case StatusType.DefenseUp: return TermDefinition.DungeonPage.StatusType_DefenseUp;
                case StatusType.DirectAttackReflection: return TermDefinition.DungeonPage.StatusType_DirectAttackReflection;
                case StatusType.DoubleSpeed: return TermDefinition.DungeonPage.StatusType_DoubleSpeed;
                case StatusType.Eyewash: return TermDefinition.DungeonPage.StatusType_Eyewash;
                case StatusType.HalfSpeed: return TermDefinition.DungeonPage.StatusType_HalfSpeed;
                case StatusType.Invincible: return TermDefinition.DungeonPage.StatusType_Invincible;
                case StatusType.Light: return TermDefinition.DungeonPage.StatusType_Light;
                case StatusType.OffenseUp: return TermDefinition.DungeonPage.StatusType_OffenseUp;
                case StatusType.PersistentPoison: return TermDefinition.DungeonPage.StatusType_PersistentPoison;
                case StatusType.Seal: return TermDefinition.DungeonPage.StatusType_Seal;
                case StatusType.Shadowbind: return TermDefinition.DungeonPage.StatusType_Shadowbind;
                case StatusType.Stealth: return TermDefinition.DungeonPage.StatusType_Stealth;
                case StatusType.TimeBomb: return TermDefinition.DungeonPage.StatusType_TimeBomb;
                default: return string.Empty;
            }
        }
    }
}
