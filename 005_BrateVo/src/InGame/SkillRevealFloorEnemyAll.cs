/*
 * Skill that plays a sound, calls the system's RevealFloorEnemyAll and then waits on the effect
 * message for the whole floor's enemies.
 */
namespace InGame
{
    public class SkillRevealFloorEnemyAll
        : SkillBase
    {
        public SkillRevealFloorEnemyAll(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override System.Collections.IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.EffectGoodness);

            sys.RevealFloorEnemyAll();
            yield return sys.EffectMessage(BrateVo.DotRike.TermDefinition.DungeonPage.SkillRevealFloorEnemyAll);
        }
    }
}
