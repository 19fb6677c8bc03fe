using System;
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: fireballs shot ahead and along both front diagonals; each enemy reached takes fire
    /// damage rolled between Value1 and Value2.
    /// </summary>
    public class SkillCrystalFireballFront3 : SkillBase
    {
        public SkillCrystalFireballFront3(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override SkillDamageAttribute DamageAttributes { get { return SkillDamageAttribute.Fire; } }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var player = (Player)sender;
            Func<CharacterBase, IEnumerator> procDamage =
                target => DamageFixed(target, RandomRangeDamage(Value1, Value2, sys.Random), sender, sys);
            foreach (var dir in SkillCrystalAttackFront3.Front3Dirs(player.Dir))
            {
                yield return new ProcFireball().Shoot(player, dir, procDamage, sys);
            }
        }
    }
}
