using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: fills the user's satiety to its maximum, then restores its power and clears its
    /// negative statuses.
    /// </summary>
    public class SkillCrystalSatisfiedAndElixir : SkillBase
    {
        public SkillCrystalSatisfiedAndElixir(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            SkillBread.RecoverySatiety(sender, sys, sender.MaxSatiety - sender.Satiety);
            yield return Proc.Elixir(sender, sys);
        }
    }
}
