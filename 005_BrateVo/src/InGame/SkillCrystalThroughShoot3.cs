using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// Crystal: three arrows shot straight ahead one after another, each flying through every enemy
    /// up to the wall; every enemy hit takes a damage roll between Value1 and Value2.
    /// </summary>
    public class SkillCrystalThroughShoot3 : SkillBase
    {
        public SkillCrystalThroughShoot3(Skill skill, SkillOwner skillOwner) : base(skill, skillOwner)
        {
        }

        public override IEnumerator Use(CharacterBase sender, MainSystem sys)
        {
            var player = (Player)sender;
            for (var i = 0; i < 3; i++)
            {
                // Aimed far ahead and told there is no target, so the arrow does not stop at the
                // first enemy.
                yield return SkillCrystalShoot3.ShootArrow(player, player.Loc.Forward(player.Dir, 100), false, sys);
                foreach (var target in SkillCrystalFireballThrough.FindLineEnemies(sender, sys))
                {
                    sys.PlaySeDamage(target, false);
                    yield return DamageFixed(target, RandomRangeDamage(Value1, Value2, sys.Random), sender, sys);
                }
            }
        }
    }
}
