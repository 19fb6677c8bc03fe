using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// Enemy skill: a swing at the target's shield that rusts it, with this skill's values.
    /// </summary>
    public class SkillDowngradeShieldAttack : SkillBase
    {
        public SkillDowngradeShieldAttack(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            sys.Play(SoundEffects.EnemyAttackSwing);
            sender.PlayAttack();
            yield return sender.WaitAnimation(5);
            // The rust and the return to walking run together.
            var rust = new SkillDowngradeEquippedShield(new Skill(SkillType.DowngradeEquippedShield, Values), Owner);
            yield return sys.Parallel(rust.Apply(sender, target, sys), sender.PlaybackWalkIfNot());
        }
    }
}
