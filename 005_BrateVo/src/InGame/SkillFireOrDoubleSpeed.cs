/*
 * On hit, draws one entry of Values with sys.Random, looks it up as an item master, builds that
 * item's skill through SkillFactory and runs its Hit with the same sender and target; it does
 * nothing when Values is empty or no master matches.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    public class SkillFireOrDoubleSpeed : SkillBase
    {
        public SkillFireOrDoubleSpeed(Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        { }

        public override IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            if (Values.Length == 0) yield break;
            var itemMaster = sys.MasterGetter.FindItemMaster(Values.Choose(sys.Random));
            if (itemMaster == null) yield break;
            var s = SkillFactory.Create(itemMaster.Skill, Owner);
            yield return s.Hit(sender, target, sys);
        }
    }
}
