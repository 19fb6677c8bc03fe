using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// Crystal: a bolt of lightning on the first enemy straight ahead, for thunder damage rolled
    /// between Value1 and Value2.
    /// </summary>
    public class SkillCrystalSpark : SkillBase
    {
        public SkillCrystalSpark(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override SkillDamageAttribute DamageAttributes { get { return SkillDamageAttribute.Thunder; } }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var target = sys.FindFrontEnemy(sender.Loc, sender.Dir).Target;
            if (target == null)
            {
                yield return LogNothingHappened(sys);
                yield break;
            }

            sys.Play(SoundEffects.EffectLightning);
            yield return SSEffect.Lightning(target.ActualPosition);
            yield return DamageFixed(target, RandomRangeDamage(Value1, Value2, sys.Random), sender, sys);
        }
    }
}
