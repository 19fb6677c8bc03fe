/*
 * A list row that shows one item's name, already colored by its model, in a text field. The name
 * is applied at start when a model exists, on each data-context change, and when a property-change
 * event names Name.
 */
using System;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home
{
    [WelneLio.DataContextType(typeof(HomeFeedItemSellingContentModel))]
    public class HomeFeedItemSellingContent : CommonView
    {
        [SerializeField] Text _nameText = default;

        public HomeFeedItemSellingContentModel ViewModel => DataContext as HomeFeedItemSellingContentModel;

        private void SetName(string value)
        {
            _nameText.text = value;
        }

        private void OnStart()
        {
            this.DataContextChanged.Subscribe((dc) =>
            {
                if (ViewModel == null)
                {
                    return;
                }

                SetName(ViewModel?.Name);
            });

            // Only the "Name" notification is handled. The string must match the model's property
            // name exactly.
            this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    case "Name":
                        SetName(ViewModel?.Name);
                        break;
                }
            });

            if (ViewModel != null)
            {
                SetName(ViewModel?.Name);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
        }
    }
}
