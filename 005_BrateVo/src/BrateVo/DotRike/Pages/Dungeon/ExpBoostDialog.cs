/*
 * Shows an experience-boost dialog. If the boost is already owned, the player confirms with OK; if
 * not, they can buy it in-app or get it by watching a reward movie. The dialog closes with true
 * once the boost is in hand, or with false when dismissed. StartInternal sets sounds and fixed
 * texts and then calls OnStart. OnStart binds now if a model is already set, and again on each
 * later model change. SetBindingThis reads the purchase state and wires the gamepad buttons on
 * DataContextDisposables, so which buttons act depends on that state at bind time.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon {
  [global::WelneLio.DataContextType(typeof(ExpBoostDialogModel))]
  public class ExpBoostDialog : global::TaskNavigation.Navigatables.Dialogs.ResultDialogBase<bool>, IDataContextType, global::BrateVo.DotRike.Dialog.IDialogUser, global::IAudioConsumer, IComposite {
    #region FIELDS [SerializeField]

    [SerializeField]
    private Text _descriptionText;
    [SerializeField]
    private GameObject _buyGroup;
    [SerializeField]
    private UI.CommonButton _buyButton;
    [SerializeField]
    private UI.CommonButton _freeButton;
    [SerializeField]
    private UI.CommonButton _okButton;
    [SerializeField]
    private UI.CommonButton _closeButton;

    #endregion FIELDS [SerializeField]

    Type IDataContextType.DataContextType {
      get {
        return typeof(ExpBoostDialogModel);
      }
    }

    public ExpBoostDialogModel ViewModel {
      get {
        return (ExpBoostDialogModel)DataContext;
      }
    }

    private void OnStart() {

      // Rebinds on every later model change; the null check skips a cleared context.
      DataContextChanged.Subscribe(dc => {
        if (this.ViewModel == null) {
          return;
        }
        this.SetBindingThis(this.ViewModel);
      });

      this.SourcePropertyChangedEvent.Subscribe(value => {
        switch (value.EventArgs.PropertyName) {
        case nameof(this.ViewModel.ProductMaster):
          break;
        }
      });

      // Binds a model that was already set before the subscription above existed.
      if (this.ViewModel != null) {
        SetBindingThis(this.ViewModel);
      }
    }

    protected override void StartInternal() {
      base.StartInternal();
      this.OnStart();

      this.Play(ResourceModel.SoundEffects.SystemOpenDialog);

      _descriptionText.text = TermDefinition.ExpBoostDialog.Description;
      _buyButton.Label = TermDefinition.Common.BuyInAppPurchases;
      _freeButton.Label = TermDefinition.ExpBoostDialog.Free;
      _closeButton.Label = TermDefinition.Common.Close;
      _okButton.Label = TermDefinition.ExpBoostDialog.OkButton;

      _closeButton.Sound = ResourceModel.SoundEffects.SystemCancel;
    }

    /// <summary>
    /// Plays the help manager's fixed help entry and returns its task; the manager comes from the
    /// data bag like the other services here.
    /// </summary>
    protected override Task StartAsync(CancellationToken ct) {
      var helpManager = this.GetDataBagValue<HelpManager>();
      return helpManager.PlayHelpAsync(2009);
    }

    #region BINDING

    private void SetBindingThis(ExpBoostDialogModel value) {
      var pad = this.GetDataBagValue<GamePadController>();
      // Close is wired in both states, so the dialog can always be left with false.
      pad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, DataContextDisposables, () => Close(false));

      // Read once at bind: the model passes the home model's live flag through, but the buttons
      // only change on the next bind.
      if (value.IsPurchasedBoostItem) {
        _okButton.gameObject.SetActive(true);
        _buyGroup.SetActive(false);

        // Owned: the buy group is hidden, and OK (or gamepad A) returns true.
        pad.ClickButtonDown(GamePadController.ButtonType.A, _okButton, DataContextDisposables, () => Close(true));
      }
      else {
        pad.ClickButtonDown(GamePadController.ButtonType.X, _buyButton, DataContextDisposables, () => {
          var dialogModelFactory = this.GetDataBagValue<DialogModelFactory>();
          // Builds a purchase confirmation for the model's product with the shared message and
          // result formats. The dialog closes with true only when that dialog reports true, and
          // stays open otherwise.
          var model = dialogModelFactory.CreatePurchase(value.ProductMaster, TermDefinition.PurchaseDialog.ConfirmPurchaseExpandMessageFormat, TermDefinition.ConfirmWatchMovieRewardDialog.ResultTextFormat);
          this.GetDialogGroup().ShowAsync<bool>(model).OnSuccess(r => {
            if (r) {
              Close(true);
            }
          });
        });

        pad.ClickButtonDown(GamePadController.ButtonType.Y, _freeButton, DataContextDisposables, () => {
          var adManager = this.GetDataBagValue<AdManager>();
          // A true result from the reward movie closes with true; false leaves the dialog open for
          // another choice. The call is tied to NavigationToken.
          adManager.ShowMovieRewardAsync(TermDefinition.ExpBoostDialog.SoldOut, NavigationToken).OnSuccess(r => {
            if (r) {
              Close(true);
            }
          }).FireAndForget();
        });
      }
    }
    #endregion BINDING
  }

  public class ExpBoostDialogModel : GeneratedCommon.Data.BindableBase {
    private BrateVo.DotRike.Game.Children.HomeModel _homeModel;

    public ExpBoostDialogModel(MasterRepository masters, BrateVo.DotRike.Game.Children.HomeModel homeModel) {
      this._homeModel = homeModel;
      // The product is looked up once from the dungeon settings, while IsPurchasedBoostItem is
      // re-read from the home model on every access.
      this.ProductMaster = masters.DungeonSettingMaster.BoostProductMaster;
    }

    public ProductMaster ProductMaster { get; private set; }

    public bool IsPurchasedBoostItem {
      get {
        return this._homeModel.IsPurchasedBoostItem;
      }
    }
  }
}
