using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// Crystal: the user gains Value2 percent more experience for Value1 turns (the ExpBonus
    /// status with this skill's values).
    /// </summary>
    public class SkillCrystalExpBonus : SkillBase
    {
        public SkillCrystalExpBonus(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            // The bonus does not stack, and an active one is kept as it is.
            if (sender.IsStatus(StatusType.ExpBonus))
            {
                yield return sys.MessageFormatWithWait(
                    TermDefinition.SkillCrystal.ExpBonus_AlreadyExpBonusStatusFormat, sender.Name);
                yield break;
            }

            sender.ApplyStatus(StatusType.ExpBonus, new StatusParams(Values));
            sys.Play(SoundEffects.EffectGoodness2);
            yield return sys.MessageFormatWithWait(
                TermDefinition.SkillCrystal.ExpBonus_ApplyFormat, sender.Name, Value2.ToString());
        }
    }
}
