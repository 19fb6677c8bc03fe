/*
 * Shows one item row as a clickable button: the thumbnail model goes to a content control and the
 * coloured name goes to a text. Binding runs at start if a model is set, and again on each later
 * data context change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages.Home
{
    /// <summary>
    /// Row of one owned item: thumbnail (with the equipped mark) and coloured name.
    /// </summary>
    [DataContextType(typeof(HomeItemSelectionContentModel))]
    public class HomeItemSelectionContent : CommonButton, IDataContextType
    {
        [SerializeField] private ContentControl _thumbnailControl;
        [SerializeField] private Text _itemNameText;

        Type IDataContextType.DataContextType => typeof(HomeItemSelectionContentModel);

        public new HomeItemSelectionContentModel ViewModel => (HomeItemSelectionContentModel)DataContext;

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                // A data context cleared to null keeps the row's last picture and name.
                if (ViewModel == null) return;
                SetBindingThis(ViewModel);
            });
            if (ViewModel != null) SetBindingThis(ViewModel);
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
        }

        private void SetBindingThis(HomeItemSelectionContentModel value)
        {
            // The thumbnail model already carries the equipped flag, so the mark needs no separate
            // binding.
            _thumbnailControl.DataContext = value.Thumbnail;
            _itemNameText.text = value.ItemName;
        }
    }
}
