/*
 * Maps each guarded status type to its matching NoEffect ability type.
 */
namespace BrateVo.DotRike
{
    public static class StatusTypeExtensions {
        /// <summary>
        /// Nine statuses are covered; PersistentPoison maps to NoEffectPoison, whose name lacks the
        /// Status part the others share.
        /// </summary>
        public static AbilityType? ToGuardAbilityType(this StatusType type)
        {
            switch (type) {
                case StatusType.Blindness:
                    return AbilityType.NoEffectStatusBlindness;
                case StatusType.DeepSleep:
                    return AbilityType.NoEffectStatusDeepSleep;
                case StatusType.Confusion:
                    return AbilityType.NoEffectStatusConfusion;
                case StatusType.DoubleSpeed:
                    return AbilityType.NoEffectStatusDoubleSpeed;
                case StatusType.HalfSpeed:
                    return AbilityType.NoEffectStatusHalfSpeed;
                case StatusType.Seal:
                    return AbilityType.NoEffectStatusSeal;
                case StatusType.PersistentPoison:
                    return AbilityType.NoEffectPoison;
                case StatusType.Shadowbind:
                    return AbilityType.NoEffectStatusShadowbind;
                case StatusType.TimeBomb:
                    return AbilityType.NoEffectStatusTimeBomb;
            }

            // Any other status has no guarding ability and yields null, which callers must check
            // for.
            return null;
        }
    }
}
