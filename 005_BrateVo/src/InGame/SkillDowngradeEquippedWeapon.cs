using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// Rusts the player's equipped weapon by Value1, never below the lower limit Value2; guard
    /// abilities may stop it.
    /// </summary>
    public class SkillDowngradeEquippedWeapon : SkillBase
    {
        public SkillDowngradeEquippedWeapon(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            return Run(sender, sys);
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Run(target, sys);
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            return Run(target, sys);
        }

        IEnumerator Run(CharacterBase target, MainSystem sys)
        {
            var player = target as Player;
            if (player == null || player.EquippedWeapon == null)
            {
                return LogNothingHappened(sys);
            }
            // The name is taken before the downgrade, so the message names the item as it was.
            var itemName = player.EquippedWeapon.GetDungeonItemName();
            return ShowResult(player.DowngradeEquippedWeapon(Value1, Value2, sys.Random), itemName, sys);
        }

        /// <summary>
        /// Reports a weapon or shield downgrade: rusted, guarded, or already at the lower limit.
        /// </summary>
        public static IEnumerator ShowResult(DowngradingEquipmentResultType result, string itemName, MainSystem sys)
        {
            switch (result)
            {
                case DowngradingEquipmentResultType.DownStrength:
                    sys.Play(SoundEffects.EffectBadness);
                    return sys.MessageFormatWithWait(
                        TermDefinition.DungeonPage.SkillDowngradingEquipment_DowngradedFormat, itemName);
                case DowngradingEquipmentResultType.Guarded:
                    return sys.MessageFormatWithWait(
                        TermDefinition.DungeonPage.SkillDowngradingEquipment_GuardedFormat, itemName);
                case DowngradingEquipmentResultType.Cancel:
                    return sys.MessageFormatWithWait(
                        TermDefinition.DungeonPage.SkillDowngradingEquipment_LowerLimitFormat, itemName);
                default:
                    return sys.MessageWithWait(TermDefinition.DungeonPage.NothingHappened);
            }
        }
    }
}
