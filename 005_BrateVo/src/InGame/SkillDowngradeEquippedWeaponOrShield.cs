using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Rusts the player's equipped weapon or shield, picked at random when both are equipped, with
    /// this skill's values.
    /// </summary>
    public class SkillDowngradeEquippedWeaponOrShield : SkillBase
    {
        public SkillDowngradeEquippedWeaponOrShield(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            return Choose(sender, sys).Use(sender, sys);
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Choose(target, sys).Use(target, sys);
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            return Choose(target, sys).Use(target, sys);
        }

        /// <summary>
        /// The shield is taken when there is no weapon, and half the time when there are both.
        /// </summary>
        SkillBase Choose(CharacterBase target, MainSystem sys)
        {
            var player = target as Player;
            var isShield = player != null && player.EquippedShield != null
                && (player.EquippedWeapon == null || sys.IsFire(50));
            return isShield
                ? (SkillBase)new SkillDowngradeEquippedShield(new Skill(SkillType.DowngradeEquippedShield, Values), Owner)
                : new SkillDowngradeEquippedWeapon(new Skill(SkillType.DowngradeEquippedWeapon, Values), Owner);
        }
    }
}
