/*
 * Enemy categories for the ranch pages: creature kinds plus Other and Favorite.
 */
using UnityEngine;

namespace BrateVo.DotRike.Pages.Ranch
{
    public enum RanchEnemyType
    {
        Beast,
        DemiHuman,
        Inorganic,
        Slime,
        Other,
        Favorite,
    }
}
