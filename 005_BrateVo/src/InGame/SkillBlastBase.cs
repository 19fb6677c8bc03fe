/*
 * Holds the blast logic shared by blast skills. Enemies around the blast centre are split into
 * blast-bomb enemies that can still respond and all others. Each bomb is dropped to 1 HP, then
 * both groups and the three damage settings go to ProcBlast.Execute. Subclasses choose the sender
 * and damages; SkillBlast, for example, passes a null sender.
 */
using System;
using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    public abstract class SkillBlastBase : SkillBase
    {
        protected SkillBlastBase(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        /// <summary>
        /// Blasts.
        /// </summary>
        protected IEnumerator BlastInternal(CharacterBase sender, Loc senderLoc,
            BlastDamage senderDamage, BlastDamage playerInvolvedDamage, BlastDamage enemyInvolvedDamage, MainSystem sys)
        {
            // Item1 holds the enemies matching the predicate, the responsive blast bombs; Item2
            // holds every other neighbour.
            Tuple<Enemy[], Enemy[]> tuple = sys.CollectNeighborEnemies(senderLoc).Partition(e => e.StrategyType == StrategyType.EnemyBlastBomb && !e.IsStatus(StatusType.NoResponse));
            Enemy[] secondaryBlastEnemies = tuple.Item1;
            Enemy[] involvedEnemies = tuple.Item2;

            foreach (var enemy in secondaryBlastEnemies)
            {
                // The bomb is left at exactly 1 HP: Hp 10 takes 9 damage, and Hp 1 takes none.
                int damage = (enemy.Hp == 1) ? 0 : enemy.Hp - 1;
                enemy.DamageHp(damage, Owner.ToDamageCause(), sys.Random);
            }

            yield return ProcBlast.Execute(sender, senderLoc, involvedEnemies, secondaryBlastEnemies,
                Owner.ToDamageCause(), senderDamage, playerInvolvedDamage, enemyInvolvedDamage, sys);
        }
    }
}
