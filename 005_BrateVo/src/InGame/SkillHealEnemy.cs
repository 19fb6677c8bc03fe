/*
 * Lets an enemy heal a target: it plays the skill animation, rolls an amount between Value2 and
 * Value3, and runs a SkillCure built with that amount on the target while the enemy's walk
 * animation is restored in parallel.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    public class SkillHealEnemy : SkillBase
    {
        public SkillHealEnemy(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        { }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            sys.Play(sender.ImageId == 72 ? SoundEffects.EnemyBodyAttack : SoundEffects.EnemyHealSkill);
            sender.PlaySkill(sender.Dir);
            yield return sender.WaitAnimation(3);
            var cureHp = Utils.RandomRange(Value2, Value3, sys.Random);
            var s = new SkillCure(new Skill(SkillType.CureHp, new[] { cureHp }), Owner);
            yield return sys.Parallel(s.Use(target, sys), sender.RestoreWalkAnimation());
        }
    }
}
