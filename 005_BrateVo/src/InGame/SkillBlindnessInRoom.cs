/*
 * For each character that SkillApplyInRoom hands to Apply, builds a Blindness skill and uses it on
 * that character, so blindness spreads across the room.
 */
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    public class SkillBlindnessInRoom : SkillApplyInRoom
    {
        public SkillBlindnessInRoom(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override IEnumerator Apply(CharacterBase target, MainSystem sys)
        {
            // Passing this skill's Values and Owner carries its parameters and damage cause into
            // the inner Blindness skill.
            var blindness = new SkillBlindness(new Skill(SkillType.Blind, Values), Owner);
            yield return blindness.Use(target, sys);
        }
    }
}
