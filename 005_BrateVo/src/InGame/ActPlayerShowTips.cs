/*
 * Shows a tips dialog for a field tip and then removes that tip from the field. Run waits for the
 * dialog to close before removing the tip and resetting the walking duration. The act is neither
 * saved as interruption data nor kept in the player record.
 */
using System.Collections;
using GeneratedCommon;
using BrateVo.DotRike.Dialog;
using TaskNavigation.Navigatables.Dialogs;

namespace InGame
{
    /// <summary>
    /// プレイヤーがヘルプを表示するアクション。
    /// </summary>
    public class ActPlayerShowTips : ActPlayerBase
    {
        /// <summary>
        /// ヘルプ。
        /// </summary>
        private FieldTips _fieldTips;

        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">対象プレイヤー。</param>
        public ActPlayerShowTips(Player player, FieldTips fieldTips)
            : base(player)
        {
            _fieldTips = fieldTips;
        }

        /// <summary>
        /// この時点のアクションデータを記録対象とすべきか。
        /// </summary>
        public override bool ShouldSaveInterruptionData
        {
            get { return false; }
        }

        /// <summary>
        /// このアクションを実行する。
        /// </summary>
        /// <param name="sys">メインシステム。</param>
        /// <returns>アクション中であれば true、終了していれば false。</returns>
        protected override IEnumerator Run(MainSystem sys)
        {
            // 戦闘ヘルプの場合は戦闘ボタンを光らせてみたり
            if (_fieldTips.TipsMaster.Id == 4003)
            {
                // Reached only for the tip whose master id is 4003; every other tip goes straight
                // to the dialog.
                sys.KeyPad.StartNavigationAttackButton();
            }

            // ヘルプ表示
            var dm = new BrateVo.DotRike.Pages.Dungeon.DungeonTipsDialogModel(_fieldTips.TipsMaster);
            yield return sys.GetDialogGroup().ShowAsync(dm);

            // Runs only after ShowAsync has completed, so the tip stays on the field while its
            // dialog is open.
            sys.RemoveFieldTips(_fieldTips);

            // ウィンドウ表示系アクションの場合は、ヘルプ表示後の Walking の待機時間を長めにとる
            Config.WalkingDuration = Config.GetWalkingDuration(WalkingMode.Walking);
        }

        public override PlayerActRecord ToPlayerActRecord()
        {
            return PlayerActRecord.Discard;
        }
    }
}
