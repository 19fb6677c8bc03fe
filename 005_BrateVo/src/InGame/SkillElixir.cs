using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Restores power and clears every negative status: the user on Use, the struck target on Hit.
    /// </summary>
    public class SkillElixir : SkillBase
    {
        public SkillElixir(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            return Proc.Elixir(sender, sys);
        }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Proc.Elixir(target, sys);
        }
    }
}
