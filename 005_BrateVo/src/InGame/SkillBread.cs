/*
 * Player-only bread item: Use raises satiety by SatietyValue, reports the new satiety through the
 * message system, then pauses half a second.
 */
using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// パンスキル
    /// </summary>
    public class SkillBread : SkillFood
    {
        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Assert.IsTrue(sender is Player);
            RecoverySatiety(sender, sys, SatietyValue);
            yield return new WaitForSeconds(0.5f);
        }

        public static void RecoverySatiety(CharacterBase sender, MainSystem sys, int satietyValue)
        {
            // Satiety is raised before the message, so EatFood receives the updated value.
            sender.IncreaseSatiety(satietyValue);
            sys.Msg.EatFood(sender.Satiety);
        }

        public SkillBread(Skill skill, SkillOwner skillOwner)
            :base(skill, skillOwner)
        {
        }
    }
}
