using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Deals each enemy in the room its own fixed damage roll between Value1 and Value2.
    /// </summary>
    public class SkillDamageInRoom : SkillApplyInRoom
    {
        public SkillDamageInRoom(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override IEnumerator Apply(CharacterBase target, MainSystem sys)
        {
            sys.PlaySeDamage(target, false);
            yield return DamageFixed(target, RandomRangeDamage(Value1, Value2, sys.Random), Sender, sys);
        }
    }
}
