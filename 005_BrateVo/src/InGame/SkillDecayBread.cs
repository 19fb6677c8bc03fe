using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// Turns every food the player carries into the item whose master id is Value1 (moldy bread).
    /// </summary>
    public class SkillDecayBread : SkillBase
    {
        public SkillDecayBread(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var player = sender as Player;
            var rottenFoodItemMaster = sys.MasterGetter.FindItemMaster(Value1);
            // Without food to spoil, or without the spoiled item's master, nothing happens.
            if (player == null || rottenFoodItemMaster == null
                || !player.DecayBread(rottenFoodItemMaster, sys.DungeonItemIdentificationFlags))
            {
                yield return LogNothingHappened(sys);
                yield break;
            }

            sys.Play(SoundEffects.EffectBadness);
            sys.Message(TermDefinition.DungeonPage.SkillDecayBread);
            yield return new WaitForSeconds(0.5f);
        }
    }
}
