using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// Additional effect of an enemy's hit: curses a piece of the player's equipment.
    /// </summary>
    public class SkillAdditionalCurseEquipment : SkillBase
    {
        public SkillAdditionalCurseEquipment(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override bool IsAdditional
        {
            get { return true; }
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            var player = target as Player;
            // Only a player with equipment that can be cursed is touched.
            if (player == null || !player.CanCurseEquipment())
            {
                yield break;
            }
            sys.Play(SoundEffects.EffectBadness);
            yield return SSEffect.Curse(player);
            yield return Proc.CurseEquipment(player, sys);
        }
    }
}
