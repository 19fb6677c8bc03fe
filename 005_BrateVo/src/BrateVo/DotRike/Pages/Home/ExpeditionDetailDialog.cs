/*
 * Shows the details of one expedition: its name, description, duration and ticket cost. It closes
 * with true on decide or false on back, and a rewards button opens the expedition's reward list.
 * The model resolves the expedition master from its id once and builds reward entries lazily. The
 * view fills its texts in SetBindingThis, which OnStart runs for a model already present and on
 * each later model change. Decide and back are wired in StartInternal for the dialog's whole life,
 * while the rewards button is wired per model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home {
  [global::WelneLio.DataContextType(typeof(ExpeditionDetailDialogModel))]
  public class ExpeditionDetailDialog : global::TaskNavigation.Navigatables.Dialogs.ResultDialogBase<bool>, IDataContextType, global::BrateVo.DotRike.Dialog.IDialogUser, global::IAudioConsumer, IComposite {
    #region FIELDS [SerializeField]

    [SerializeField]
    private Text _titleText;
    [SerializeField]
    private Text _timeLabelText;
    [SerializeField]
    private Text _timeValueText;
    [SerializeField]
    private Text _ticketLabelText;
    [SerializeField]
    private Text _ticketValueText;
    [SerializeField]
    private Text _descriptionText;
    [SerializeField]
    private UI.CommonButton _rewardsButton;
    [SerializeField]
    private UI.CommonButton _backButton;
    [SerializeField]
    private UI.CommonButton _decideButton;

    #endregion FIELDS [SerializeField]

    Type IDataContextType.DataContextType {
      get {
        return typeof(ExpeditionDetailDialogModel);
      }
    }

    public ExpeditionDetailDialogModel ViewModel {
      get {
        return (ExpeditionDetailDialogModel)DataContext;
      }
    }

    private void OnStart() {

      DataContextChanged.Subscribe(dc => {
        if (this.ViewModel == null) {
          return;
        }
        this.SetBindingThis(this.ViewModel);
      });

      this.SourcePropertyChangedEvent.Subscribe(value => {
      });

      if (this.ViewModel != null) {
        SetBindingThis(this.ViewModel);
      }
    }

    protected override void StartInternal() {
      base.StartInternal();
      this.OnStart();

      this.Play(ResourceModel.SoundEffects.SystemOpenDialog);

      _timeLabelText.text = TermDefinition.ExpeditionDetailDialog.RequiredTime;
      _ticketLabelText.text = TermDefinition.ExpeditionDetailDialog.RequiredTicketCounts;
      _rewardsButton.Label = TermDefinition.RewardListDialog.Title;
      _decideButton.Label = TermDefinition.Common.Decide;
      _backButton.Label = TermDefinition.Common.Back;

      _decideButton.Sound = ResourceModel.SoundEffects.SystemOk;
      _backButton.Sound = ResourceModel.SoundEffects.SystemCancel;

      var pad = this.GetDataBagValue<GamePadController>();
      // These two use Disposables because their handlers need no model; the rewards button is
      // registered on DataContextDisposables since its handler captures the bound model.
      pad.ClickButtonDown(GamePadController.ButtonType.A, _decideButton, Disposables, () => Close(true));
      pad.ClickButtonDown(GamePadController.ButtonType.B, _backButton, Disposables, () => Close(false));
    }

    #region BINDING

    private void SetBindingThis(ExpeditionDetailDialogModel value) {
      _titleText.text = value.Name;
      _descriptionText.text = value.Description;
      _timeValueText.text = value.NecessaryTime.FormatDigital();
      // Zero tickets shows the no-tickets text instead of a number; for example, 3 shows "3".
      _ticketValueText.text = value.RequiredTicketCount == 0 ? TermDefinition.ExpeditionDetailDialog.NoTicketsRequired : value.RequiredTicketCount.ToString();

      var pad = this.GetDataBagValue<GamePadController>();
      pad.ClickButtonDown(GamePadController.ButtonType.Y, _rewardsButton, DataContextDisposables, () => {
        var dialogModelFactory = this.GetDataBagValue<DialogModelFactory>();
        // ToArray runs the lazy reward sequence at click time, so headgear flags reflect item
        // state at that moment. The reward-list dialog is not awaited.
        var model = dialogModelFactory.CreateRewardList(value.GetExpeditionRewards().ToArray());
        this.GetDialogGroup().ShowAsync(model).FireAndForget();
      });
    }

    #endregion BINDING

  }

  public class ExpeditionDetailDialogModel : global::WelneLio.ComponentModel.DisposeOnDetachingBindableBase {
    private ExpeditionMaster _master;
    private BrateVo.DotRike.Game.Children.ItemModel _itemModel;

    public ExpeditionDetailDialogModel(MasterRepository masters, BrateVo.DotRike.Game.Children.ItemModel itemModel, int expeditionMasterId) {
      this._master = masters.GetExpedition(expeditionMasterId);
      this._itemModel = itemModel;
    }

    public string Name { get { return _master.Name; } }
    public string Description { get { return _master.Description; } }
    /// <summary>
    /// Minutes become a TimeSpan, which carries over into hours, so 90 minutes gives 1:30:00.
    /// </summary>
    public TimeSpan NecessaryTime { get { return new TimeSpan(0, this._master.Minutes, 0); } }
    public int RequiredTicketCount { get { return this._master.RequiredTicketCount; } }

    /// <summary>
    /// An iterator, so nothing runs until it is enumerated. One-time rewards come first in table
    /// order, each flagged by whether its item id matches any headgear item of any character.
    /// Regular rewards follow, ordered by ItemLotteryItemComparer and given a null flag.
    /// </summary>
    public IEnumerable<RewardItemContentModel> GetExpeditionRewards() {
      var headgearItems = this._itemModel.GetHeadgearItemsForAllCharacters();

      // Expeditions without a one-time table go straight to the regular rewards.
      if (this._master.JustOnceItemLotteryTable != null) {
        foreach (var item in this._master.JustOnceItemLotteryTable.Rewards) {
          var isHeadgear = headgearItems.Any(x => x.Id == item.ItemMasterId);
          yield return new RewardItemContentModel(item, isHeadgear);
        }
      }

      foreach (var item in this._master.Rewards.OrderBy(x => x, new ItemLotteryItemComparer())) {
        yield return new RewardItemContentModel(item, null);
      }
    }
  }
}
