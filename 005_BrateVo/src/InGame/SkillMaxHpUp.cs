/*
 * Skill that raises a character's maximum HP by a random amount and announces it with the
 * character's name; Hit applies the same effect to the target.
 */
using System;

namespace InGame
{
    public class SkillMaxHpUp
        : SkillBase
    {
        public SkillMaxHpUp(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override System.Collections.IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.EffectGoodness2);
            // The clamps keep the roll range valid: Value1 0 and Value2 -3 give min 1 and max 1,
            // so the range never starts below 1 or ends below its start.
            int min = Math.Max(1, Value1);
            int max = Math.Max(min, Value2);
            var n = Utils.RandomRange(min, max, sys.Random);

            sender.IncreaseMaxHp(n);
            yield return sys.MessageFormatWithWait(
                BrateVo.DotRike.TermDefinition.DungeonPage.SkillMaxHpUpFormat, 
                sender.Name, 
                MessageManager.MessageHeal(n));
        }

        public override System.Collections.IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Use(target, sys);
        }
    }
}
