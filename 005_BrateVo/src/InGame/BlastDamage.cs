using System;
using WelneLio.Randoms;

namespace InGame
{
    /// <summary>
    /// The damage a blast deals to one kind of victim; the default value deals none.
    /// </summary>
    public struct BlastDamage
    {
        public BlastDamage(BlastDamageType type)
        {
            Type = type;
        }

        public BlastDamageType Type { get; private set; }

        public bool IsDeath { get { return Type == BlastDamageType.Death; } }

        /// <summary>
        /// The damage to target before resistances, worked out from its current HP.
        /// </summary>
        public int GetDamage(CharacterBase target, RandomBase random)
        {
            switch (Type)
            {
                case BlastDamageType.Death:
                    return target.Hp;
                case BlastDamageType.HalveHp:
                    return Math.Max(1, target.Hp / 2);
                case BlastDamageType.LeaveOneHp:
                    return Math.Max(0, target.Hp - 1);
                default:
                    return 0;
            }
        }
    }
}
