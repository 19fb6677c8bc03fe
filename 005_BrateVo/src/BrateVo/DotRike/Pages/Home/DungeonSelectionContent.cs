/*
 * Renders one dungeon entry in the selection list as a button. Its model supplies the label, the
 * dungeon type image and the new-item marker. Outside ranking mode it also supplies the cleared
 * icons, drawn with a gold or rainbow sprite. Binding follows the detail dialog: it refreshes
 * everything on a new data context, refreshes single fields on property change, and applies any
 * model already present when StartInternal calls OnStart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    /// <summary>
    /// 迷宮選択コンテンツ
    /// </summary>
    [DataContextType(typeof(DungeonSelectionContentModel))]
    public class DungeonSelectionContent : CommonButton, IDataContextType
    {
        [SerializeField]
        private Image _dungeonTypeImage; // 迷宮種類画像
        [SerializeField]
        private Image _newIconImage;

        /// <summary>
        /// Toggle i reflects the i-th achievement entry, so the array needs at least as many
        /// toggles as the dictionary has entries.
        /// </summary>
        [SerializeField]
        private Toggle[] _clearedIconToggles;

        /// <summary>
        /// Index 0 is the gold sprite and index 1 the rainbow sprite.
        /// </summary>
        [SerializeField]
        private Sprite[] _clearTypeSprites;

        public DungeonSelectionContentModel ViewModel
        {
            get { return (DungeonSelectionContentModel)DataContext; }
        }

        Type IDataContextType.DataContextType
        {
            get { return typeof(DungeonSelectionContentModel); }
        }

        private void OnStart()
        {
            DataContextChanged.Subscribe(
                dc =>
                {
                    if (ViewModel == null) return;

                    SetBindingThis(ViewModel);
                    SetIsNew(ViewModel == null ? default(bool) : ViewModel.IsNew);
                    SetDungeonType(ViewModel == null ? default(DungeonType) : ViewModel.DungeonType);
                });

            // Only IsNew and DungeonType changes update the view; events for Master, the id, the
            // name and Achievement are accepted but ignored. The label and cleared icons therefore
            // change only on a new data context.
            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "Master":
                        break;
                    case "DungeonMasterId":
                        break;
                    case "DungeonName":
                        break;
                    case "Achievement":
                        break;
                    case "IsNew":
                        SetIsNew(ViewModel == null ? default(bool) : ViewModel.IsNew);
                        break;
                    case "DungeonType":
                        SetDungeonType(ViewModel == null ? default(DungeonType) : ViewModel.DungeonType);
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetIsNew(ViewModel == null ? default(bool) : ViewModel.IsNew);
                SetDungeonType(ViewModel == null ? default(DungeonType) : ViewModel.DungeonType);
            }
        }

        private Sprite GoldIconSprite
        {
            get { return _clearTypeSprites[0]; }
        }

        private Sprite RainbowIconSprite
        {
            get { return _clearTypeSprites[1]; }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            OnStart();
        }


        // ViewModelのプロパティをBindingTargtに割り当て
        private void SetBindingThis(DungeonSelectionContentModel value)
        {
            // Label belongs to the CommonButton base. Achievement is null for models built in
            // ranking mode, which leaves the cleared icons untouched.
            Label = value.DungeonName;
            if (value.Achievement != null)
            {
                SetClearedIcon(value.Achievement, value.Sealed);
            }
        }

        private void SetIsNew(bool value)
        {
            _newIconImage.gameObject.SetActive(value);
        }

        private void SetDungeonType(DungeonType value)
        {
            _dungeonTypeImage.SetDungeonTypeImage(value);
        }

        /// <summary>
        /// Rainbow only if every achievement is true and the seal type is Full; otherwise gold, so
        /// {A:true, B:false} with Full gives gold. The chosen sprite goes on every toggle, and the
        /// first value.Count toggles are each set from their entry and made active.
        /// </summary>
        private void SetClearedIcon(Dictionary<DungeonAchievementType, bool> value, SealType? sealType)
        {
            var sprite = value.All(x => x.Value) && sealType == SealType.Full ? RainbowIconSprite : GoldIconSprite;
            foreach (var toggle in _clearedIconToggles)
            {
                toggle.graphic.GetComponent<Image>().sprite = sprite;
            }
            for (var i = 0; i < value.Count; i++)
            {
                _clearedIconToggles[i].isOn = value.ElementAt(i).Value;
                _clearedIconToggles[i].gameObject.SetActive(true);
            }
        }
    }
}
