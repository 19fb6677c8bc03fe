/*
 * Scans every tile of the floor for a field trap, then rolls a Value1 percent chance for each trap
 * and removes each one that breaks. The message depends on the outcome: no trap on the floor, none
 * broken, all broken or only some.
 */
using System.Collections;
using System.Collections.Generic;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// Crystal: every trap of the floor breaks with a Value1 percent chance, and broken traps are
    /// removed.
    /// </summary>
    public class SkillCrystalBreakTrap : SkillBase
    {
        public SkillCrystalBreakTrap(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            // Traps are gathered before any roll, so the total is known at the end and all broken
            // can be told from some broken.
            var traps = new List<FieldTrap>();
            for (var row = 0; row < sys.Floor.Rows; row++)
            {
                for (var col = 0; col < sys.Floor.Cols; col++)
                {
                    var trap = sys.FindFieldTrap(new Loc(row, col));
                    if (trap != null)
                    {
                        traps.Add(trap);
                    }
                }
            }
            if (traps.Count == 0)
            {
                yield return sys.MessageWithWait(TermDefinition.SkillCrystal.BreakTrap_NoTrap);
                yield break;
            }

            var brokenCount = 0;
            foreach (var trap in traps)
            {
                // Each trap rolls on its own. With Value1 at 50 and four traps, anything from zero
                // to four may break.
                if (sys.IsFire(Value1))
                {
                    sys.RemoveFieldTrap(trap);
                    brokenCount++;
                }
            }
            if (brokenCount == 0)
            {
                yield return LogNothingHappened(sys);
                yield break;
            }

            sys.Play(SoundEffects.EffectGoodness);
            // brokenCount equals traps.Count only when every roll succeeded, e.g. 3 of 3.
            // Otherwise, as with 1 of 3, the some-broken text is shown.
            yield return sys.MessageWithWait(brokenCount == traps.Count
                ? TermDefinition.SkillCrystal.BreakTrap_AllTrapsBroken
                : TermDefinition.SkillCrystal.BreakTrap_SomeTrapsBroken);
        }
    }
}
