/*
 * Decides whether an enemy's death is capturable: system deaths never are, poisoned enemies always
 * are whatever the cause, otherwise only enemy and poison causes qualify.
 */
using BrateVo.DotRike;

namespace InGame
{
    public static class DeathCauseTypeExtensions
    {
        public static bool IsCapturable(this DeathCauseType deathCauseType, Enemy target)
        {
            if (deathCauseType == DeathCauseType.System)
            {
                return false;
            }

            if (target.IsStatusAny(StatusType.Poison, StatusType.Poison_PoisonLil))
            {
                return true; // 倒壊時のダメージを受けても状態異常によるダメージを優先
            }

            if (deathCauseType == DeathCauseType.Enemy || deathCauseType == DeathCauseType.Poison)
            {
                return true;
            }

            return false;
        }
    }
}
