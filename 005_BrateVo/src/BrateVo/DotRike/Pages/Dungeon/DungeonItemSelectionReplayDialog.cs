/*
 * A short-lived dialog that shows the player's bag and the item underfoot, then closes itself 2.5
 * seconds after binding. It plays the open sound at start and fills both areas from a
 * DungeonItemSelectionReplayDialogModel. The model decides which list to show, which entry is
 * flagged for the flash, and whether an underfoot entry exists. Property notices redraw nothing;
 * the view is drawn only when the data context is bound.
 */
using System;
using WelneLio;
using InGame;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Common.Thumbnail;
using UnityEngine;
using UnityEngine.UI;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using System.Linq;
using TaskNavigation.Navigatables.Dialogs;
using GeneratedCommon.Tasks;

namespace BrateVo.DotRike.Pages.Dungeon
{
    [DataContextType(typeof(DungeonItemSelectionReplayDialogModel))]
    public class DungeonItemSelectionReplayDialog : ResultDialogBase<DungeonItem>, IDataContextType, IAudioConsumer, IComposite
    {
        [SerializeField]
        private ListView _baggageItemList;

        [SerializeField]
        private Text _footItemHeaderText;

        [SerializeField]
        private ContentControl _footItemContent;

        [SerializeField]
        private Text _footItemListText;

        private void OnStart()
        {
            // ViewModel 変更イベントからビューの更新
            DataContextChanged.Subscribe(_ =>
            {
                if (ViewModel == null)
                {
                    return;
                }

                SetBindingThis(ViewModel);
            });

            // ViewModel 値変更イベントからビューの更新
            SourcePropertyChangedEvent.Subscribe(x =>
            {
                switch (x.EventArgs.PropertyName)
                {
                    case "SelectedItemIndex":
                        break;
                    case "FootItem":
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
            this.Play(SoundEffects.SystemOpenDialog);

            _footItemHeaderText.text = TermDefinition.DungeonItemSelectionReplayDialog.UnderFoot;
        }

        public DungeonItemSelectionReplayDialogModel ViewModel => (DungeonItemSelectionReplayDialogModel)DataContext;

        System.Type IDataContextType.DataContextType => typeof(DungeonItemSelectionReplayDialogModel);

        private void SetBindingThis(DungeonItemSelectionReplayDialogModel value)
        {
            // アイテム または クリスタの一覧
            var contentModels = value.CreateDungeonItemSelectionContentModels();
            // The enumerable is lazy, so every use runs it again. The list gets its own array
            // here, and the Count check below enumerates it a second time.
            _baggageItemList.DataContext = contentModels.ToArray();

            // 足下のあるアイテム
            var footContentModel = value.CreateFootContentModelOrNull();

            // An underfoot entry clears the message and fills the content slot; otherwise only the
            // empty-underfoot message is set.
            if (footContentModel != null)
            {
                _footItemListText.text = string.Empty;
                _footItemContent.DataContext = footContentModel;
            }
            else
            {
                _footItemListText.text = TermDefinition.DungeonItemSelectionReplayDialog.UnderFootIsEmpty;
            }

            // BaggageListがクリスタの表示かつ、列数以下の数の場合は列幅を変更する
            var gridLayout = _baggageItemList.GetComponent<GridLayoutGroup>();

            // Example: with a constraint count of 2 and one or two crystals, cells widen to 580
            // and horizontal spacing drops to 0. Item lists and longer crystal lists keep the
            // prefab layout.
            if (value.UseCrystal && contentModels.Count() <= gridLayout.constraintCount)
            {
                gridLayout.cellSize = new Vector2(580.0f, gridLayout.cellSize.y);
                gridLayout.spacing = new Vector2(0.0f, gridLayout.spacing.y);
            }

            // Closes with no result after 2.5 s, the length of the entry flash sequence.
            TaskHelper.Delay(2.5f, this).OnSuccess(() =>
            {
                Close();
            });
        }
    }
}
