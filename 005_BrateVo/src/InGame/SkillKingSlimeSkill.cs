/*
 * Enemy skill that strikes its target with a lightning bolt carrying the Thunder damage attribute.
 * Apply plays the wand sound and the skill animation and waits on that animation. It then runs
 * LightningAttack in parallel with restoring the caster's walk animation, so the caster goes back
 * to walking while the bolt lands.
 */
namespace InGame
{
    public class SkillKingSlimeSkill
        : SkillBase
    {
        public SkillKingSlimeSkill(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        protected override SkillDamageAttribute DamageAttributes
        {
            get
            {
                return SkillDamageAttribute.Thunder;
            }
        }

        System.Collections.IEnumerator LightningAttack(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.EffectLightning);
            yield return SSEffect.Lightning2(target.ActualPosition);

            // Damage is rolled between Value1 and Value2 with the system's random source, and only
            // once the bolt effect has finished.
            var damage = RandomRangeDamage(Value1, Value2, sys.Random);
            yield return DamageFixed(target, damage, sender, sys, true);
        }

        public override System.Collections.IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.PlayerWand);

            sender.PlaySkill(sender.Dir);
            yield return sender.WaitAnimation(12);

            yield return sys.Parallel(
                LightningAttack(sender, target, sys),
                sender.RestoreWalkAnimation());
        }
    }
}
