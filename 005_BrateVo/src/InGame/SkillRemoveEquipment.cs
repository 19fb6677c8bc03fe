/*
 * Skill that plays a remover effect on the user and, for a player, forcibly takes off equipment.
 * The effect is offset from the user's position by Dot2Size(-2) on y. The user plays its damage
 * action after the first part of the effect. The message is shown only if RemoveEquipmentForce
 * reports that something was removed.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillRemoveEquipment
        : SkillBase
    {
        public SkillRemoveEquipment(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var offsetY = Utils.Dot2Size(-2);
            using (SSEffectObject effect = SSEffect.GetRemover(sender.ActualPosition + new UnityEngine.Vector3(0, offsetY)))
            {
                effect.Play();

                sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.EffectBadness);
                yield return effect.WaitAnimation(16);

                yield return sender.ActionDamage(sender.Dir);

                var player = sender as Player;
                if (player != null)
                {
                    var removed = player.RemoveEquipmentForce();
                    if (removed)
                    {
                        sys.Message(BrateVo.DotRike.TermDefinition.DungeonPage.SkillRemoveEquipment);
                    }
                }

                // Waits for the rest of the effect before the using block disposes of it.
                yield return effect.WaitAnimation();
            }
        }
    }
}
