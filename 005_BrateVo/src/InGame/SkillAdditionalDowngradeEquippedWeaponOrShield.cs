using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Additional effect of an enemy's hit: rusts the target's weapon or shield, with this skill's values.
    /// </summary>
    public class SkillAdditionalDowngradeEquippedWeaponOrShield : SkillBase
    {
        public SkillAdditionalDowngradeEquippedWeaponOrShield(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override bool IsAdditional
        {
            get { return true; }
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            var skill = new SkillDowngradeEquippedWeaponOrShield(new Skill(SkillType.DowngradeEquippedWeaponOrShield, Values), Owner);
            return skill.Apply(sender, target, sys);
        }
    }
}
