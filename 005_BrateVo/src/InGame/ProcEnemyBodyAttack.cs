using System.Collections;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// An enemy throws itself at the target: it lunges, runs hitAction at the moment of contact,
    /// and springs back to its cell.
    /// </summary>
    public static class ProcEnemyBodyAttack
    {
        public static IEnumerator Run(Enemy enemy, CharacterBase target, IEnumerator hitAction, MainSystem sys)
        {
            var home = enemy.Loc.ToPosition();
            sys.Play(SoundEffects.EnemyBodyAttack);
            enemy.PlayAttack(enemy.Dir);
            if (enemy.Visible)
            {
                yield return CAction.MoveWithEase(enemy, 0.12f, CharacterUtils.CalcEnemyAttackDstPosition(enemy, target), EaseType.InQuad);
            }
            yield return hitAction;
            yield return CAction.MoveWithEase(enemy, 0.15f, home, EaseType.OutQuad);
            enemy.Position = home;
            if (enemy.Hp > 0)
            {
                enemy.PlayWalk();
            }
        }
    }
}
