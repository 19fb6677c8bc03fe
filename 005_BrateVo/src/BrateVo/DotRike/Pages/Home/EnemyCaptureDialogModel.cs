/*
 * Holds whether an enemy was tamed and the enemy itself. Both are fixed at construction and cannot
 * be set from outside.
 */
using WelneLio;
using TaskNavigation;

namespace BrateVo.DotRike.Pages.Home
{
    public class EnemyCaptureDialogModel : GeneratedCommon.Data.BindableBase
    {
        public bool IsTamed { get; private set; }

        public InGame.Enemy Enemy { get; private set; }

        public EnemyCaptureDialogModel(bool isTamed, InGame.Enemy enemy)
        {
            IsTamed = isTamed;
            Enemy   = enemy;
        }
    }
}
