/*
 * Dialog listing medal-priced shop products together with the player's medal count.
 * MedalShopDialogModel takes the medal count and the selling items from the shop model at
 * construction, and while attached keeps both current through subscriptions, raising change
 * notifications. MedalShopDialog shows the count and feeds the content models to the list view, or
 * shows an empty-list message. It maps gamepad B to closing and Y to closing toward the medal
 * navigation. When the model's last detach happens, it asks the shop model to update its lineup.
 */
using System;
using System.Linq;
using WelneLio;
using WelneLio.ComponentModel;
using WelneLio.Inventories;
using WelneLio.UI.Controls;

namespace BrateVo.DotRike.Pages.Home
{
    using UI = UnityEngine.UI;

    // ReSharper disable once RedundantEmptyObjectOrCollectionInitializer
    [DataContextType(typeof(MedalShopDialogModel))]
    public class MedalShopDialog : ShopDialogBase, IDataContextType
    {
        [UnityEngine.SerializeField] private UI.Text _medalLabelText;
        [UnityEngine.SerializeField] private UI.Text _medalValueText;
        [UnityEngine.SerializeField] private BrateVo.DotRike.UI.CommonButton _medalButton;

        Type IDataContextType.DataContextType { get { return typeof(MedalShopDialogModel); } }

        public new MedalShopDialogModel ViewModel { get { return (MedalShopDialogModel)DataContext; } }

        void SetBindingThis(MedalShopDialogModel value)
        {
            SetContentListView(value);
        }

        void SetMedal(int value)
        {
            _medalValueText.text = WelneLio.NumberExtensions.ToSeparateString(value);
        }

        void SetContentModels(MedalShopContentModel[] value)
        {
            // A null array and an empty one both show the empty-list message, and any entry clears
            // it. The list view still receives the array, null included.
            _contentListText.text = value.EmptyIfNull().Any() ? string.Empty : TermDefinition.ShopDialog.ListIsEmpty;
            _contentListView.DataContext = value;
        }

        void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) { return; }
                SetBindingThis(ViewModel);
                SetMedal(ViewModel?.Medal ?? 0);
                SetContentModels(ViewModel?.ContentModels);
            });

            SourcePropertyChangedEvent.Subscribe(value =>
            {
                var propertyName = value.EventArgs.PropertyName;
                if (propertyName == nameof(ViewModel.Medal))
                {
                    SetMedal(ViewModel?.Medal ?? 0);
                }
                else if (propertyName == nameof(ViewModel.ContentModels))
                {
                    SetContentModels(ViewModel?.ContentModels);
                }
            });

            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetMedal(ViewModel?.Medal ?? 0);
                SetContentModels(ViewModel?.ContentModels);
            }
        }

        protected sealed override void StartInternal()
        {
            base.StartInternal();
            OnStart();

            this.Play(ResourceModel.SoundEffects.SystemOpenDialog);
            _titleText.text = TermDefinition.ChargeShopDialog.Title;
            _medalLabelText.text = TermDefinition.ShopPurchaseDialog.PossessionMedal;
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = ResourceModel.SoundEffects.SystemCancel;
            _medalButton.Label = TermDefinition.MedalDetailDialog.Title;

            var gamePadController = this.GetDataBagValue<GamePadController>();
            // Both handlers are tied to Disposables and are registered once in StartInternal
            // rather than on each data context.
            gamePadController.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => { Close(); });
            gamePadController.ClickButtonDown(GamePadController.ButtonType.Y, _medalButton, Disposables, () => { Close(HomeViewBase.ShopNavigationType.Medal); });
        }
    }

    public class MedalShopDialogModel : ShopDialogModelBase
    {
        /// <summary>
        /// Backing storage for the notifying properties. SetProperty takes refs into its fields,
        /// which needs a mutable field: a property or a readonly field could not be passed by ref.
        /// </summary>
        private NotifyRecord _value;

        private struct NotifyRecord
        {
            public int Medal;
            public MedalShopContentModel[] ContentModels;
        }

        /// <summary>
        /// Shared event arguments reused on every change. Their names must stay equal to the
        /// property names the view compares through nameof, or the view ignores the change.
        /// </summary>
        static readonly System.ComponentModel.PropertyChangedEventArgs MedalProperty = new System.ComponentModel.PropertyChangedEventArgs("Medal");
        static readonly System.ComponentModel.PropertyChangedEventArgs ContentModelsProperty = new System.ComponentModel.PropertyChangedEventArgs("ContentModels");

        public MedalShopDialogModel(BrateVo.DotRike.Game.Children.ShopModel shopModel, int characterMasterId)
            : base(shopModel, characterMasterId)
        {
            // The property setters run here too, so these initial values go through SetProperty
            // before any view is attached.
            Medal = shopModel.Medal.Item;
            ContentModels = CreateMedalShopContentModels(shopModel.SellingItems).ToArray();
        }

        protected override void OnFirstAttaching()
        {
            base.OnFirstAttaching();

            // Each time the shop reports new selling items, a new array replaces the old one as a
            // whole, and the ContentModels notification lets the view rebind its list.
            Disposables.Add(ShopModel.SellingItemChanged.Subscribe(items =>
            {
                ContentModels = CreateMedalShopContentModels(items).ToArray();
            }));

            Disposables.Add(ShopModel.Medal.ItemUpdated().Subscribe(x => { Medal = x; })); // 念のため
        }

        protected override void OnLastDetaching()
        {
            base.OnLastDetaching();

            // Runs after the base detach handling, once the model's last detach has happened.
            ShopModel.UpdateLineup();
        }

        public int Medal
        {
            get { return _value.Medal; }
            set { SetProperty(ref _value.Medal, value, MedalProperty); }
        }

        public MedalShopContentModel[] ContentModels
        {
            get { return _value.ContentModels; }
            set { SetProperty(ref _value.ContentModels, value, ContentModelsProperty); }
        }
    }
}
