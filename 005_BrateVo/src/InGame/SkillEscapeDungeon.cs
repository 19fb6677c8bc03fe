using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// Leaves the dungeon: the act that runs it asks for the escape, keeping the items that Value1
    /// (a SkillEscapeDungeonType) names.
    /// </summary>
    public class SkillEscapeDungeon : SkillBase
    {
        public SkillEscapeDungeon(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override bool IsEscape
        {
            get { return true; }
        }

        public override SkillEscapeDungeonType EscapeType
        {
            get { return (SkillEscapeDungeonType)Value1; }
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            sys.Play(SoundEffects.EffectGoodness);
            yield return sender.PlayOneShotExit();
            // The user is hidden before the dungeon is left, as on a floor change.
            sender.Visible = false;
        }
    }
}
