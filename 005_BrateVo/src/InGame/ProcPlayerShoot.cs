using System.Collections;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// The player's bow shot as an animation only; hit and damage are the caller's.
    /// </summary>
    public static class ProcPlayerShoot
    {
        /// <summary>
        /// The arrow flies to the target cell, or, with no target, on to the clamped screen edge
        /// past it, then the player stands again.
        /// </summary>
        public static IEnumerator ShootArrowAnimation(Player player, Loc targetLoc, bool hasTarget, Dir dir, int arrowImageId)
        {
            player.PlayShoot(dir, arrowImageId);
            yield return player.WaitAnimation(8);
            var offset = Config.GetCharacterStandPositionOffset();
            var src = player.Loc.ToPosition() + offset;
            var dst = targetLoc.ToPosition() + offset;
            if (!hasTarget)
            {
                dst = Utils.ClampInScreen(src, targetLoc.Forward(dir).ToPosition() + offset);
            }
            yield return CAction.ShootArrow(src, dst, dir, arrowImageId);
            yield return player.RestoreWalkAnimation(-1);
        }
    }
}
