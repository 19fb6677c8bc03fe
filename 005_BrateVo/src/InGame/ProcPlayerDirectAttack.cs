using System;
using System.Collections;
using WelneLio.Randoms;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// The player's direct attack on an enemy: the swing, then the hit, which always lands.
    /// </summary>
    public static class ProcPlayerDirectAttack
    {
        public static IEnumerator Run(Player player, Enemy target, MainSystem sys)
        {
            player.TurnAround(target);
            Utils.TurnAroundTargetIfNeeded(target, player, sys);
            sys.Play(SoundEffects.EnemyAttackSwing);
            yield return player.ActionAttack(player.Dir, player.Position);

            var oldLevel = player.LevelValue;
            var damage = CalcDamage(player, target, sys.Random);
            sys.Msg.Damage(player, target, damage, false);
            sys.PlaySeDamage(target, false);
            yield return Proc.DirectDamage(player, target, damage, false, CauseType.ItemWeapon, sys);
            // A kill gives its experience through DieIf: a new level is told as after a reflected kill.
            if (oldLevel < player.LevelValue)
            {
                sys.Message(string.Format(TermDefinition.DungeonPage.LevelUpMessageFormat, player.Name, player.LevelValue));
                sys.Play(SoundEffects.PlayerLevelUp);
                yield return player.ActionLevelUp();
            }
            sys.PassiveEnemyActionIf();
        }

        /// <summary>
        /// The level's attack base plus the weapon's offense, spread by ±1/8 at random, scaled by
        /// the adversity factor, less the target's defence; at least 1, and a metal body takes at
        /// most 1. Example: base 5, offense 3, defence 2 gives 6 on an average roll.
        /// </summary>
        private static int CalcDamage(Player player, Enemy target, RandomBase random)
        {
            var attack = (player.AttackBaseValue + player.Offense) * (0.875 + random.NextDouble() / 4);
            var factor = player.AdversityDamageFactor ?? 1f;
            var damage = Math.Max(1, (int)Math.Round(attack * factor) - target.Defense);
            return Utils.IsMetalBody(target) ? Math.Min(1, damage) : damage;
        }
    }
}
