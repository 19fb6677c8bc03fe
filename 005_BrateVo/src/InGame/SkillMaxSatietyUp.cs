/*
 * Skill that raises a character's maximum satiety by a random amount of at least 1; Hit applies it
 * to the target. The message shows only the amount, not a name, and is posted before the increase,
 * with no wait.
 */
using System;

namespace InGame
{
    public class SkillMaxSatietyUp
        : SkillBase
    {
        public SkillMaxSatietyUp(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override System.Collections.IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.EffectGoodness2);

            int min = Math.Max(1, Value1);
            // This uses the same clamping as the other stat raises: min is at least 1, and max is
            // never below min.
            int max = Math.Max(min, Value2);
            var healValue = Utils.RandomRange(min, max, sys.Random);

            sys.Message(string.Format(
                BrateVo.DotRike.TermDefinition.DungeonPage.SkillMaxSatietyUpFormat,
                MessageManager.MessageHeal(healValue)));

            sender.IncreaseMaxSatiety(healValue);
            yield break;
        }

        public override System.Collections.IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Use(target, sys);
        }
    }
}
