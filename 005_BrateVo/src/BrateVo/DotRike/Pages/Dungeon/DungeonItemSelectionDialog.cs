/*
 * Lists the player's items or crystals in a scrollable dialog, which closes with a
 * DungeonItemSelectionDialogResult describing what the user did. When a
 * DungeonItemSelectionDialogModel is set, SetBindingThis wires the tabs, buttons, game pad
 * shortcuts, list selection and scroll handling. The content list, title and count then refresh
 * from the model's property notices. Tab switches and sorting go back through the model, which
 * rebuilds its list and raises the notices that update this view. Picking an entry by click or by
 * game pad closes the dialog with the item, the active tab and the current scroll position.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using GeneratedCommon;
using GeneratedCommon.Tasks;
using InGame;
using WelneLio;
using WelneLio.Common;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Common;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
    [DataContextType(typeof(DungeonItemSelectionDialogModel))]
    public class DungeonItemSelectionDialog : ResultDialogBase<DungeonItemSelectionDialogResult>, IDataContextType, IAudioConsumer, IComposite
    {
        [SerializeField]
        private Text _titleText;

        [SerializeField]
        private List<CommonToggle> _tabToggles;

        [SerializeField]
        private Text _itemCountLabelText;

        [SerializeField]
        private Text _itemCountValueText;

        [SerializeField]
        private Text _contentListText;

        [SerializeField]
        private OcScrollRect _scrollRect;
        
        [SerializeField]
        private ListView _contentListView;

        [SerializeField]
        private CommonButton _sortButton;
        
        [SerializeField]
        private CommonButton _underfootButton;
        
        [SerializeField]
        private CommonButton _closeButton;
        
        [SerializeField]
        private CommonButton _upScrollButton;
        
        [SerializeField]
        private CommonButton _downScrollButton;

        /// <summary>
        /// A context change and the initial bind both run the full setup and all three setters; a
        /// property notice refreshes only the one changed value.
        /// </summary>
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
                SetContentModels(ViewModel?.ContentModels);
                SetIsCrystal(ViewModel?.IsCrystal ?? false);
                SetItemCount(ViewModel?.ItemCount);
            });

            // ViewModel 値変更イベントからビューの更新
            SourcePropertyChangedEvent.Subscribe(x =>
            {
                switch (x.EventArgs.PropertyName)
                {
                    case nameof(ViewModel.ContentModels):
                        SetContentModels(ViewModel?.ContentModels);
                        break;
                    case nameof(ViewModel.IsCrystal):
                        SetIsCrystal(ViewModel?.IsCrystal ?? false);
                        break;
                    case nameof(ViewModel.ItemCount):
                        SetItemCount(ViewModel?.ItemCount);
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetContentModels(ViewModel?.ContentModels);
                SetIsCrystal(ViewModel?.IsCrystal ?? false);
                SetItemCount(ViewModel?.ItemCount);
            }
        }

        /// <summary>
        /// The tabs are read by position: index 0 is the item tab and index 1 the crystal tab, so
        /// _tabToggles needs at least two entries in that order.
        /// </summary>
        private CommonToggle ItemTab => _tabToggles[0];

        private CommonToggle CrystaTab => _tabToggles[1];

        protected override void AwakeInternal()
        {
            base.AwakeInternal();
            // The scroll buttons start disabled; the scroll handler added in SetBindingThis
            // enables them from the actual position.
            _upScrollButton.Interactable = false;
            _downScrollButton.Interactable = false;
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
            // Labels and the close sound are fixed text set once at start, independent of the
            // model.
            ItemTab.Label = TermDefinition.Common.Item;
            CrystaTab.Label = TermDefinition.Common.Crystal;
            _sortButton.Label = TermDefinition.DungeonItemSelectionDialog.SortItems;
            _underfootButton.Label = TermDefinition.DungeonItemSelectionDialog.UnderFoot;
            _itemCountLabelText.text = TermDefinition.HomeItemSelectionDialog.StorageCountOfBaggage;
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
        }

        public DungeonItemSelectionDialogModel ViewModel => (DungeonItemSelectionDialogModel)DataContext;

        System.Type IDataContextType.DataContextType => typeof(DungeonItemSelectionDialogModel);

        private void SetBindingThis(DungeonItemSelectionDialogModel value)
        {
            var gamePadController = this.GetDataBagValue<GamePadController>();
            // Exactly one tab is on, chosen from the model's IsCrystal.
            CrystaTab.IsOn = value.IsCrystal;
            ItemTab.IsOn = !value.IsCrystal;
            // Left and right switch tabs by calling SetIsCrystal on the model, which rebuilds the
            // list; the view then updates through the property-change handler.
            gamePadController.ToggleChangedButtonDown(GamePadController.ButtonType.Left, ItemTab, DataContextDisposables, _ => value.SetIsCrystal(false));
            gamePadController.ToggleChangedButtonDown(GamePadController.ButtonType.Right, CrystaTab, DataContextDisposables, _ => value.SetIsCrystal(true));
            // Y shows the items underfoot, B closes without a selection and X sorts; each call
            // also receives the matching on-screen button.
            gamePadController.ClickButtonDown(GamePadController.ButtonType.Y, _underfootButton, DataContextDisposables, () => 
            {
                Close(DungeonItemSelectionDialogResult.CreateShowFoot());
            });
            gamePadController.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, DataContextDisposables, () => Close(DungeonItemSelectionDialogResult.CreateClose()));
            gamePadController.ClickButtonDown(GamePadController.ButtonType.X, _sortButton, DataContextDisposables, () => value.SortItems());
            // Up jumps to normalized position 1 and down to 0, following ScrollRect's convention
            // that 1 is the top of the content.
            DataContextDisposables.Add(_upScrollButton.Click.Subscribe(() => SetScrollPosition(1.0f)));
            DataContextDisposables.Add(_downScrollButton.Click.Subscribe(() => SetScrollPosition(0.0f)));
            // A click on an entry reports its DungeonItem through IViewResult. The result also
            // carries the current tab and scroll position so the caller can reopen the dialog at
            // the same place.
            _contentListView.SubscribeResult<DungeonItem>(x =>
            {
                Close(DungeonItemSelectionDialogResult.CreateSelectItem(x, value.IsCrystal, _scrollRect));
            });

            DataContextDisposables.Add(new GamePadScroll(this.GetDataBagValue<GamePadController>(), _scrollRect, index =>
            {
                // The index counts only entries active in the hierarchy, so inactive list children
                // are skipped. An index past that count makes ElementAt throw
                // ArgumentOutOfRangeException.
                var result = _contentListView.Items.Where(x => x.activeInHierarchy).ElementAt(index).GetComponent<IViewResult<DungeonItem>>();
                Close(DungeonItemSelectionDialogResult.CreateSelectItem(result.Result, value.IsCrystal, _scrollRect));
            }));

            // スクロールバーが一番上かどうかで、上スクロールボタンの有効不有効を切り替える
            UnityAction<Vector2> onValueHandler = null;
            // Up is enabled while y is below 1 and down while y is above 0. For example, y = 0.5
            // enables both buttons, and y = 1 enables only down.
            onValueHandler = v =>
            {
                _upScrollButton.Interactable = v.y < 1f;
                _downScrollButton.Interactable = v.y > 0f;
            };
            _scrollRect.onValueChanged.RemoveListener(onValueHandler);
            _scrollRect.onValueChanged.AddListener(onValueHandler);

            // Restores the scroll position held by the model one frame later; the delayed task is
            // started and not awaited.
            TaskHelper.DelayFrame(1).OnSuccess(() => SetScrollPosition(value.ScrollPosition)).FireAndForget();
        }

        private void SetContentModels(DungeonItemSelectionContentModelBase[] value)
        {
            // A null or empty array shows the no-items message, and any entries clear it; the
            // array itself, even null, becomes the list's data context.
            _contentListText.text = value.EmptyIfNull().Any() ? string.Empty : TermDefinition.Common.NoItemsFoundMessage;
            _contentListView.DataContext = value;
        }

        private void SetItemCount(Fraction<int> value)
        {
            // The count reads as held over capacity, for example 12 of 20, in whatever text Format
            // produces.
            _itemCountValueText.text = value.Format();
        }

        private void SetIsCrystal(bool value)
        {
            _titleText.text = value ? TermDefinition.Common.MonsterCrystal : TermDefinition.DungeonItemSelectionDialog.Title;
        }

        private void SetScrollPosition(float value)
        {
            _scrollRect.verticalNormalizedPosition = value;
        }
    }
}
