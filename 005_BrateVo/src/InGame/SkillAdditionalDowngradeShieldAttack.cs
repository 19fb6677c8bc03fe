using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Additional effect of an enemy's hit: rusts the target's shield, with this skill's values.
    /// </summary>
    public class SkillAdditionalDowngradeShieldAttack : SkillBase
    {
        public SkillAdditionalDowngradeShieldAttack(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override bool IsAdditional
        {
            get { return true; }
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            var skill = new SkillDowngradeEquippedShield(new Skill(SkillType.DowngradeEquippedShield, Values), Owner);
            return skill.Apply(sender, target, sys);
        }
    }
}
