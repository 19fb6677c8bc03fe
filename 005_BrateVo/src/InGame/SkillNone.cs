/*
 * Skill type that only passes its data to SkillBase.
 */
namespace InGame
{
    public class SkillNone
        : SkillBase
    {
        public SkillNone(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }
    }
}
