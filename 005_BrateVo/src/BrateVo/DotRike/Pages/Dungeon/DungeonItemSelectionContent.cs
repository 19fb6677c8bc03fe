/*
 * Shows one bag item as a clickable list entry, with a thumbnail and a name, bound to a
 * DungeonItemSelectionContentModel. Binding follows the same pattern as the crystal entry: it
 * subscribes to context changes and model notices, then binds at once if a model is already set.
 * When the model is flagged as selected, binding also starts a short coroutine that flashes the
 * button's normal color on this entry. The bound item is exposed as Result for the dialog's
 * selection handling.
 */
using System;
using System.Collections;
using GeneratedCommon;
using InGame;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Common;
using BrateVo.DotRike.Common.Thumbnail;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
    [DataContextType(typeof(DungeonItemSelectionContentModel))]
    public class DungeonItemSelectionContent : CommonButton, IDataContextType, IViewResult<DungeonItem>
    {
        [SerializeField]
        private ContentControl _thumbnailControl;

        [SerializeField]
        private Text _itemNameText;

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
                SetItemName(ViewModel?.ItemName);
            });

            // ViewModel 値変更イベントからビューの更新
            SourcePropertyChangedEvent.Subscribe(x =>
            {
                switch (x.EventArgs.PropertyName)
                {
                    case nameof(ViewModel.Item):
                        break;
                    case nameof(ViewModel.IsEquipped):
                        break;
                    case "ItemType":
                        break;
                    case nameof(ViewModel.ItemName):
                        SetItemName(ViewModel?.ItemName);
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetItemName(ViewModel?.ItemName);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
        }

        public DungeonItemSelectionContentModel ViewModel => (DungeonItemSelectionContentModel)DataContext;

        System.Type IDataContextType.DataContextType => typeof(DungeonItemSelectionContentModel);

        /// <summary>
        /// このオブジェクトが表示しているのがどのアイテムかを記録しているプロパティです。
        /// </summary>
        public DungeonItem Result { get; private set; }

        private void SetBindingThis(DungeonItemSelectionContentModel value)
        {
            Result = value.Item;
            // The equipped flag goes to the thumbnail model, the only place this view uses it.
            _thumbnailControl.DataContext = new ItemThumbnailContentModel(value.Item, value.IsEquipped);

            // IsSelected is fixed when the model is built, so the flash runs on every binding of a
            // selected model, including a rebind after a data-context change.
            if (value.IsSelected)
            {
                TaskHelper.StartCoroutine(PointOutInternal(gameObject.GetComponent<Button>()), null);
            }
        }

        private void SetItemName(string value)
        {
            _itemNameText.text = value;
        }

        /// <summary>
        /// ダミーのアイテムを拾った時に、強調表示します。
        /// 座標演出を参考にしています
        /// </summary>
        private IEnumerator PointOutInternal(Button button)
        {
            var activeColors = button.colors;
            
            //Buttonコンポーネントの変数、colorsがColorBlock型なので
            //Colorを直接変更することは出来ません。
            //対応しているColor別の変数に値を入れてください
            activeColors.normalColor = new Color(82f / 255f, 158f / 255f, 226f / 255f, 102f / 255);

            // This second read returns a separate copy, so it still holds the button's original
            // colors even after activeColors was edited.
            var deactiveColors = button.colors;
            
            // Sequence: wait 1.0 s, highlight for 0.3 s, restore for 0.3 s, highlight again, then
            // wait 0.9 s. That totals 2.5 s, the same delay after which the replay dialog closes,
            // and the button is left highlighted.
            yield return TaskHelper.Delay(1.0f, this);

            button.colors = activeColors;
            
            yield return TaskHelper.Delay(0.3f, this);
            
            button.colors = deactiveColors;
            
            yield return TaskHelper.Delay(0.3f, this);
            
            button.colors = activeColors;
            
            yield return TaskHelper.Delay(0.9f, this);
        }
    }
}
