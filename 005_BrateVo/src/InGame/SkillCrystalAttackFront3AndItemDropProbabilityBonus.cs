using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: the three-way front attack, where every enemy it reaches first gets the item drop
    /// probability bonus status with this skill's values.
    /// </summary>
    public class SkillCrystalAttackFront3AndItemDropProbabilityBonus : SkillBase
    {
        public SkillCrystalAttackFront3AndItemDropProbabilityBonus(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            Assert.IsTrue(sender is Player);
            // The bonus is set before the attack, so an enemy the attack defeats already drops
            // with it.
            foreach (var target in SkillCrystalAttackFront3.FindTargets((Player)sender, sys))
            {
                target.ApplyStatus(StatusType.ItemDropProbabilityBonus, new StatusParams(Values));
            }
            yield return new SkillCrystalAttackFront3(new Skill(SkillType.CrystalAttackFront3), Owner).Use(sender, sys);
        }
    }
}
