/*
 * A player-only self-destruct that sets off a blast centred on the user's own tile. The user's
 * blast damage kind is converted from Value1, an empty BlastDamage fills the middle slot, and
 * enemies caught in the blast take Death damage. SkillBlastBase.BlastInternal resolves the blast.
 */
#region

using System.Collections;
using BrateVo.DotRike;
using WelneLio.Randoms;

#endregion

namespace InGame
{
    public class SkillSelfDestruction : SkillBlastBase
    {
        public SkillSelfDestruction(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        private BlastDamage SenderBlastDamage
        {
            get { return new BlastDamage(Utils.ConvertBlastDamageType(Value1)); }
        }

        private BlastDamage EnemyInvolvedBlastDamage
        {
            get { return new BlastDamage(BlastDamageType.Death); }
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Assert.IsTrue(sender is Player);
            return BlastInternal(
                sender,
                sender.Loc,
                SenderBlastDamage,
                new BlastDamage(), // なし
                EnemyInvolvedBlastDamage,
                sys);
        }
    }
}
