using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Blast skill. (blasts the player)
    /// </summary>
    public class SkillBlast : SkillBlastBase
    {
        public SkillBlast(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        /// <summary>
        /// Gets a damage for player to be involved.
        /// </summary>
        BlastDamage PlayerInvolvedBlastDamage
        {
            get
            {
                // Value1 selects the blast damage type that applies to the player.
                return new BlastDamage(Utils.ConvertBlastDamageType(Value1));
            }
        }

        /// <summary>
        /// Gets a damage for enemy to be involved.
        /// </summary>
        BlastDamage EnemyInvolvedBlastDamage
        {
            // Any enemy caught in this blast takes Death damage.
            get { return new BlastDamage(BlastDamageType.Death); }
        }

        /// <summary>
        /// Sender damage is default and sender null, so the player's own location is the blast
        /// center and the player is handled through the player-involved damage.
        /// </summary>
        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            // Assume to be triggered by player.
            Assert.IsTrue(sender is Player);
            return BlastInternal(
                null, sender.Loc, default(BlastDamage), PlayerInvolvedBlastDamage, EnemyInvolvedBlastDamage, sys);
        }
    }
}
