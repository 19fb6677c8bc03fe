/*
 * Enemy skill that calls a lightning bolt down onto its target. After the wand sound and the skill
 * animation, the bolt and the caster's return to walking run in parallel. Damage is rolled between
 * Value1 and Value2 once the bolt effect ends. DamageAttributes is not overridden, so the damage
 * attribute comes from SkillBase.
 */
namespace InGame
{
    public class SkillMotherSlimeSkill
        : SkillBase
    {
        public SkillMotherSlimeSkill(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        System.Collections.IEnumerator LightningAttack(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.EffectLightning);
            yield return SSEffect.Lightning2(target.ActualPosition);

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
