using System;
using WelneLio.Randoms;

namespace InGame
{
    /// <summary>
    /// Damage of shots, throws and charges, worked out like a blow: the attack spread by ±1/8 at
    /// random, less the target's defence, at least 1.
    /// </summary>
    public static class DamageCalculator
    {
        /// <summary>
        /// An arrow the player shoots: the level's attack base plus the arrow's strength, scaled
        /// by the player's adversity factor.
        /// </summary>
        public static int CalcEnemyArrowDamage(Player player, DungeonItem arrow, CharacterBase target, RandomBase random)
        {
            return CalcDamage((player.AttackBaseValue + arrow.Strength) * (player.AdversityDamageFactor ?? 1f), target, random);
        }

        /// <summary>
        /// A weapon or shield the player throws: its strength and correction (never below 0).
        /// </summary>
        public static int CalcEnemyEquipItemHitDamage(Player player, DungeonItem item, CharacterBase target, RandomBase random)
        {
            return CalcDamage(Math.Max(0, item.Strength + item.Value), target, random);
        }

        /// <summary>
        /// The enemy's blow on the player (as in its direct attack, without the hit roll).
        /// </summary>
        public static int CalcPlayerDamage(Enemy enemy, Player player, RandomBase random)
        {
            return enemy.CalcDirectDamage(player, random);
        }

        static int CalcDamage(double attack, CharacterBase target, RandomBase random)
        {
            return Math.Max(1, (int)Math.Round(attack * (0.875 + random.NextDouble() / 4)) - target.Defense);
        }
    }
}
