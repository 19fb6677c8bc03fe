using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Uses target selection, so the player picks the item to identify.
    /// </summary>
    public class SkillIdentifyItem : SkillBase
    {
        public SkillIdentifyItem(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        { }

        public override SkillExecuteType SkillExecuteType
        {
            get { return SkillExecuteType.TargetSelection; }
        }
    }
}
