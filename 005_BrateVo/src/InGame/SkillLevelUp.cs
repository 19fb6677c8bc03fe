
/*
 * Skill that forces a player up a level through the player experience table; Hit runs Use on the
 * target instead of the user. Enemies, and players already at the table's maximum level, get the
 * not-working log.
 */
namespace InGame
{
    public class SkillLevelUp
        : SkillBase
    {
        public SkillLevelUp(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override System.Collections.IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            if (sender as Player != null)
            {
                var table = sys.MasterGetter.PlayerExpTable;
                var levelValue = sender.LevelValue;
                if (levelValue < table.PlayerMaxLevel)
                {
                    ((Player)sender).ForceLevelUp(table, sys.Random);
                    // The level must have strictly risen; yield break skips the not-working log
                    // below.
                    Assert.IsTrue(levelValue < sender.LevelValue);
                    yield break;
                }
            }
            yield return LogNotWorking(sys);
        }

        public override System.Collections.IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Use(target, sys);
        }
    }
}    
