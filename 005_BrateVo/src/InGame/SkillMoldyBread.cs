/*
 * Food skill for a player that costs one point of power and then restores satiety by the food's
 * SatietyValue. The power message is shown only if power actually fell, judged against the value
 * read before DamagePower. So a call that changes nothing stays silent, though satiety is still
 * added.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    public class SkillMoldyBread
        : SkillFood
    {
        public SkillMoldyBread(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override System.Collections.IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Assert.IsTrue(sender as Player != null);

            sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.EffectPlayerPowerDamage);
            yield return sender.ActionDamage(sender.Dir);

            var oldPower = sender.Power;
            sender.DamagePower(1);
            if (oldPower > sender.Power)
            {
                sys.Message(string.Format(
                    BrateVo.DotRike.TermDefinition.DungeonPage.SkillMoldyBread));
            }

            sender.IncreaseSatiety(SatietyValue);
            sys.Msg.EatFood(sender.Satiety);

            yield return new WaitForSeconds(0.5f);
        }
    }
}
