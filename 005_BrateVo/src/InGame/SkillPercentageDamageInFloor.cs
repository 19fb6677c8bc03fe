/*
 * Skill that damages every enemy returned by the floor query by a percentage of that enemy's
 * current HP, with the MetalBodyDefenseBreak attribute. Use builds one routine per enemy: a resist
 * routine if Guard succeeds, otherwise a hit routine. It then runs all of them in parallel and
 * pauses for half a second.
 */
using System.Collections.Generic;
using BrateVo.DotRike;

namespace InGame
{
    public class SkillPercentageDamageInFloor
        : SkillBase
    {
        public SkillPercentageDamageInFloor(BrateVo.DotRike.Skill skill, SkillOwner skillOwner)
            : base(skill, skillOwner)
        {
        }

        protected override SkillDamageAttribute DamageAttributes
        {
            get
            {
                return SkillDamageAttribute.MetalBodyDefenseBreak;
            }
        }

        public override System.Collections.IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            System.Collections.IEnumerator[] routines = Run(sender, sys.ChooseEnemies(_ => true), sys);
            yield return sys.Parallel(routines);
            yield return new UnityEngine.WaitForSeconds(0.5f);
        }

        System.Collections.IEnumerator Hit(CharacterBase sender, Enemy targetEnemy, bool isShowLogMesssage, MainSystem sys)
        {
            sys.Play(BrateVo.DotRike.ResourceModel.SoundEffects.EffectStatusLower);
            yield return SSEffect.Lower(targetEnemy);

            // The damage is the ceiling of Value1 percent of current HP: Hp 45 and Value1 50 give
            // 2250 / 100.0 = 22.5, rounded up to 23. So any positive HP and positive percentage
            // deal at least 1.
            var damage = (int)System.Math.Ceiling(targetEnemy.Hp * Value1 / 100.0);
            sys.PlaySeDamage(targetEnemy, false);

            if (isShowLogMesssage)
            {
                sys.Message(string.Format(BrateVo.DotRike.TermDefinition.DungeonPage.SkillPercentageDamageInFloorFormat, Value1));
            }

            yield return DamageFixed(targetEnemy, damage, sender, sys, false);
        }

        System.Collections.IEnumerator Resist(Enemy targetEnemy, bool isShowLogMessage, MainSystem sys)
        {
            yield return EffectPopupResist(targetEnemy, sys, isShowLogMessage);
        }

        System.Collections.IEnumerator[] Run(CharacterBase sender, Enemy[] enemies, MainSystem sys)
        {
            // The resist popup is logged only when there is a single enemy. The percentage message
            // is logged only by the first enemy that is actually hit, tracked by index, so it
            // appears at most once however many enemies there are.
            var isShowLogMessage = enemies.Length == 1;
            var index = 0;
            List<System.Collections.IEnumerator> routines = new List<System.Collections.IEnumerator>();
            for (var i = 0; i < enemies.Length; i++)
            {
                var enemy = enemies[i];
                routines.Add(
                    enemy.Guard(AbilityType.PercentageDamageInFloor, sys.Random) ?
                    Resist(enemy, isShowLogMessage, sys) :
                    Hit(sender, enemy, index++ == 0, sys));
            }
            return routines.ToArray();
        }
    }
}
