using System.Collections;
using BrateVo.DotRike;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// Crystal: three arrows shot straight ahead one after another; each hits the first enemy on
    /// its way for a damage roll between Value1 and Value2.
    /// </summary>
    public class SkillCrystalShoot3 : SkillBase
    {
        public SkillCrystalShoot3(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        /// <summary>
        /// The player's shooting pose and an arrow, drawn with the dungeon's arrow image, flying to
        /// the target tile.
        /// </summary>
        public static IEnumerator ShootArrow(Player player, Loc targetLoc, bool hasTarget, MainSystem sys)
        {
            var arrowImageId = sys.MasterGetter.FindItemMaster(sys.DungeonSettingMaster.EnemyArrowItemId).ImageId;
            sys.Play(SoundEffects.PlayerShotArrow);
            yield return ProcPlayerShoot.ShootArrowAnimation(player, targetLoc, hasTarget, player.Dir, arrowImageId);
            player.PlayWalk();
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var player = (Player)sender;
            // Each arrow looks for its target again, so the next one flies on when one falls.
            for (var i = 0; i < 3; i++)
            {
                var result = sys.FindFrontEnemy(player.Loc, player.Dir);
                yield return ShootArrow(player, result.DestinationLoc, result.Target != null, sys);
                if (result.Target != null)
                {
                    sys.PlaySeDamage(result.Target, false);
                    yield return DamageFixed(result.Target, RandomRangeDamage(Value1, Value2, sys.Random), sender, sys);
                }
            }
        }
    }
}
