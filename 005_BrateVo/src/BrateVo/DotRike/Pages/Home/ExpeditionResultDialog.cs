/*
 * Shows the outcome of an expedition with a fixed title and a single close button. Clicking the
 * button, gamepad A or gamepad B closes the dialog without a result value. The model carries the
 * reward item and result type given at construction. OnStart binds the view for a model already
 * present and again on each later model change.
 */
using System;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home {
  [global::WelneLio.DataContextType(typeof(ExpeditionResultDialogModel))]
  public partial class ExpeditionResultDialog : global::TaskNavigation.Navigatables.Dialogs.ResultDialogBase<string>, IDataContextType, global::IAudioConsumer, IComposite {
    #region FIELDS [SerializeField]

    [SerializeField]
    private Text _titleText;
    [SerializeField]
    private Text _descriptionText;
    [SerializeField]
    private ContentControl _thumbnailControl;
    [SerializeField]
    private GameObject _specialEffect;
    [SerializeField]
    private CommonButton _closeButton;

    #endregion FIELDS [SerializeField]

    Type IDataContextType.DataContextType {
      get {
        return typeof(ExpeditionResultDialogModel);
      }
    }

    public ExpeditionResultDialogModel ViewModel {
      get {
        return (ExpeditionResultDialogModel)DataContext;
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
        switch (value.EventArgs.PropertyName) {
        case nameof(this.ViewModel.RewardItem):
          break;
        case nameof(this.ViewModel.ResultType):
          break;
        }
      });

      if (this.ViewModel != null) {
        SetBindingThis(this.ViewModel);
      }
    }

    protected override void StartInternal() {
      base.StartInternal();
      this.OnStart();

      this.Play(ResourceModel.SoundEffects.SystemOpenDialog);

      _titleText.text = TermDefinition.ExpeditionResultDialog.Title;
      _closeButton.Label = TermDefinition.Common.Close;
      _closeButton.Sound = ResourceModel.SoundEffects.SystemCancel;

      var pad = this.GetDataBagValue<GamePadController>();
      // A uses the click helper and B the button-down helper on the same close button; both end in
      // the same argument-less Close.
      pad.ClickButtonDown(GamePadController.ButtonType.A, _closeButton, Disposables, () => Close());
      pad.ButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close(), false);
    }

    #region BINDING

    #endregion BINDING
  }

  public class ExpeditionResultDialogModel : GeneratedCommon.Data.BindableBase {
    /// <summary>
    /// Both values are set only here; the private setters raise no change notice, so the view's
    /// property cases see no later updates.
    /// </summary>
    public ExpeditionResultDialogModel(Item rewardItem, ResultType resultType) {
      this.RewardItem = rewardItem;
      this.ResultType = resultType;
    }

    public Item RewardItem { get; private set; }
    public ResultType ResultType { get; private set; }
  }
}
