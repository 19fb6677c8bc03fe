using System;
using System.Collections;
using System.Collections.Generic;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: a fireball that flies straight ahead up to the wall, through every enemy on its
    /// way; each takes fire damage rolled between Value1 and Value2.
    /// </summary>
    public class SkillCrystalFireballThrough : SkillBase
    {
        public SkillCrystalFireballThrough(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        protected override SkillDamageAttribute DamageAttributes { get { return SkillDamageAttribute.Fire; } }

        /// <summary>
        /// The enemies from the tile in front up to the first wall, nearest first, each once.
        /// </summary>
        public static List<Enemy> FindLineEnemies(CharacterBase sender, MainSystem sys)
        {
            var enemies = new List<Enemy>();
            for (var loc = sender.Front(); !sys.IsWallCell(loc); loc = loc.Forward(sender.Dir))
            {
                var enemy = sys.FindEnemy(loc);
                if (enemy != null && !enemies.Contains(enemy))
                {
                    enemies.Add(enemy);
                }
            }
            return enemies;
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var player = (Player)sender;
            var targets = FindLineEnemies(sender, sys);
            Func<CharacterBase, IEnumerator> procDamage =
                target => DamageFixed(target, RandomRangeDamage(Value1, Value2, sys.Random), sender, sys);
            var fireball = new ProcFireball();
            // The shot flies to the nearest enemy and burns it; the fire then reaches the others.
            yield return fireball.Shoot(player, player.Dir, procDamage, sys);
            for (var i = 1; i < targets.Count; i++)
            {
                yield return fireball.Hit(player, targets[i], procDamage, sys);
            }
        }
    }
}
