using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Additional effect of an enemy's hit: a persistent poison on the target, with this skill's values.
    /// </summary>
    public class SkillAdditionalPersistentPoison : SkillBase
    {
        public SkillAdditionalPersistentPoison(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override bool IsAdditional
        {
            get { return true; }
        }

        public override IEnumerator Apply(Enemy sender, CharacterBase target, MainSystem sys)
        {
            return new SkillPersistentPoison(new Skill(SkillType.PersistentPoison, Values), Owner).Apply(sender, target, sys);
        }
    }
}
