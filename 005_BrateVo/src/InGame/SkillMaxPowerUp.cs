/*
 * Skill that raises power, with a different effect for each kind of target. For a player it rolls
 * an amount, raises maximum power by it and heals the same amount. For an enemy it adds an offense
 * correction derived from the enemy's attack. Use acts on the user and Hit on the target; a
 * character that is neither a Player nor an Enemy is left unchanged.
 */
using System;

namespace InGame
{
    public class SkillMaxPowerUp
        : SkillBase
    {
        public SkillMaxPowerUp(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        System.Collections.IEnumerator Run(CharacterBase target, MainSystem sys)
        {
            if (target as Player != null)
            {
                sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.EffectGoodness2);
                int min = Math.Max(1, Value1);
                int max = Math.Max(min, Value2);
                var n = Utils.RandomRange(min, max, sys.Random);

                target.IncreaseMaxPower(n);
                // Healing by the same n raises current power along with the maximum.
                target.HealPower(n);
                yield return sys.MessageFormatWithWait(
                    BrateVo.DotRike.TermDefinition.DungeonPage.SkillMaxPowerUpFormat, 
                    target.Name, 
                    MessageManager.MessagePositive(n));
            }
            else if (target as Enemy != null)
            {
                sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.EffectStatusRise);
                yield return SSEffect.Rise(target);

                sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.EffectGoodness2);
                var enemy = (Enemy)target;
                // The bonus is ten percent of Atk, truncated, with a floor of 1: Atk 25 gives 2,
                // and Atk 5 gives 0, which is raised to 1.
                var upValue = Math.Max(1, ((int)(enemy.Atk * 0.1)));
                enemy.IncreaseOffenseCorrection(upValue);
                yield return sys.MessageFormatWithWait(
                    BrateVo.DotRike.TermDefinition.DungeonPage.SkillMaxPowerUpForEnemyFormat, 
                    target.Name);
            }
        }

        public override System.Collections.IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            return Run(sender, sys);
        }

        public override System.Collections.IEnumerator Hit(CharacterBase sender, CharacterBase target, MainSystem sys)
        {
            return Run(target, sys);
        }
    }
}
