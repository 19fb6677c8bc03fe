using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// Heals Value1 HP, never above the maximum: the user on Use, the struck target on Hit.
    /// </summary>
    public class SkillCure : SkillBase
    {
        public SkillCure(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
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

        IEnumerator Run(CharacterBase target, MainSystem sys)
        {
            var oldHp = target.Hp;
            target.HealHp(Value1);
            sys.Play(SoundEffects.EffectGoodness);
            // The message gives the HP actually gained, so a full character shows 0.
            yield return sys.MessageFormatWithWait(
                TermDefinition.DungeonPage.SkillHpUpFormat, target.Name, MessageManager.MessageHeal(target.Hp - oldHp));
        }
    }
}
