using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// Shows the whole floor's layout on the minimap.
    /// </summary>
    public class SkillDisplayMinimap : SkillBase
    {
        public SkillDisplayMinimap(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            sys.Play(SoundEffects.EffectGoodness);
            // The map is shown before the message, as the floor reveal skills do.
            sys.Floor.Map.RevealAll();
            yield return sys.EffectMessage(TermDefinition.DungeonPage.SkillDisplayMinimap);
        }
    }
}
