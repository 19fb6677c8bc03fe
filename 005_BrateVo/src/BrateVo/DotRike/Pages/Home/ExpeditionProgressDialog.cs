/*
 * Shows an expedition in progress: its name, a live countdown and an animated figure of the
 * character on it. The complete button closes with true; the close button calls Close with no
 * argument. Once first attached, the model copies the expedition's remaining time into
 * ReminderTime every second. Each change reaches the view through SourcePropertyChangedEvent,
 * matched by property name. The figure is a sprite character created at a render-texture camera
 * view taken from the data bag on each bind, and disposed in StartInternal before binding and
 * again on destroy.
 */
using System;
using System.ComponentModel;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.UI.Controls;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home {
  [global::WelneLio.DataContextType(typeof(ExpeditionProgressDialogModel))]
  public class ExpeditionProgressDialog : global::TaskNavigation.Navigatables.Dialogs.ResultDialogBase<bool>, IDataContextType {
    #region FIELDS [SerializeField]

    [SerializeField]
    private Text _titleText;
    [SerializeField]
    private RawImage _characterRenderRawImage;
    [SerializeField]
    private Text _descriptionText;
    [SerializeField]
    private Text _remainderTimeText;
    [SerializeField]
    private UI.CommonButton _closeButton;
    [SerializeField]
    private UI.CommonButton _completeButton;

    #endregion FIELDS [SerializeField]

    /// <summary>
    /// Camera view that new characters are created with and positioned at; it must be set before
    /// any bind.
    /// </summary>
    private Transform _spriteStudioView;
    private InGame.SSCharacter _character = null;

    Type IDataContextType.DataContextType {
      get {
        return typeof(ExpeditionProgressDialogModel);
      }
    }

    public ExpeditionProgressDialogModel ViewModel {
      get {
        return (ExpeditionProgressDialogModel)DataContext;
      }
    }

    private void OnStart() {

      DataContextChanged.Subscribe(dc => {
        if (this.ViewModel == null) {
          return;
        }
        this.SetBindingThis(this.ViewModel);
        this.SetReminderTime(this.ViewModel == null ? default(TimeSpan) : this.ViewModel.ReminderTime);
        this.SetExpeditionName(this.ViewModel == null ? null : this.ViewModel.ExpeditionName);
      });

      this.SourcePropertyChangedEvent.Subscribe(value => {
        switch (value.EventArgs.PropertyName) {
        // Matches the model's property name, so the countdown text refreshes on each one-second
        // update.
        case nameof(this.ViewModel.ReminderTime):
          this.SetReminderTime(this.ViewModel == null ? default(TimeSpan) : this.ViewModel.ReminderTime);
          break;
        case nameof(this.ViewModel.ExpeditionName):
          this.SetExpeditionName(this.ViewModel == null ? null : this.ViewModel.ExpeditionName);
          break;
        case nameof(this.ViewModel.ExpeditionCharacter):
          break;
        }
      });

      if (this.ViewModel != null) {
        this.SetBindingThis(this.ViewModel);
        this.SetReminderTime(this.ViewModel == null ? default(TimeSpan) : this.ViewModel.ReminderTime);
        this.SetExpeditionName(this.ViewModel == null ? null : this.ViewModel.ExpeditionName);
      }
    }

    protected override void StartInternal() {
      base.StartInternal();

      _descriptionText.text = TermDefinition.ExpeditionProgressDialog.Description;
      _completeButton.Label = TermDefinition.ExpeditionProgressDialog.Complete;
      this.GetDataBagValue<GamePadController>().ClickButtonDown(GamePadController.ButtonType.A, _completeButton, Disposables, () => {
        Close(true);
      });

      _closeButton.Label = TermDefinition.Common.Close;
      _closeButton.Sound = ResourceModel.SoundEffects.SystemCancel;
      this.GetDataBagValue<GamePadController>().ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => Close());

      // Fetched before OnStart because binding creates the character at this transform; in the
      // other order the field would still be null when CreateCharacter runs.
      _spriteStudioView = this.GetDataBagValue<Transform>("SpriteStudioRenderTextureCameraView");

      // Clears a character left from an earlier bind; OnStart below binds only after it.
      HideCharacter();

      this.OnStart();
    }

    #region BINDING

    private void SetBindingThis(ExpeditionProgressDialogModel value) {
      CreateCharacter(value.ExpeditionCharacter);
    }

    private void SetExpeditionName(String value) {
      _titleText.text = value;
    }

    /// <summary>
    /// A non-negative time is formatted into the countdown text. A negative time keeps the last
    /// text shown and hides the complete button, checked only while the button is still active. For
    /// example, 5 seconds updates the text, then -1 second leaves it and removes the button.
    /// </summary>
    private void SetReminderTime(TimeSpan value) {
      if (value >= TimeSpan.Zero) {
        _remainderTimeText.text = string.Format(TermDefinition.ExpeditionProgressDialog.RemainderTimeFormat, value.Format());
      }

      if (_completeButton.gameObject.activeInHierarchy && value < TimeSpan.Zero) {
        _completeButton.gameObject.SetActive(false);
      }
    }
    #endregion BINDING

    /// <summary>
    /// The raw image is hidden first, so it stays off until the delayed step below has run.
    /// </summary>
    private void CreateCharacter(ExpeditionCharacter expeditionCharacter) {
      _characterRenderRawImage.gameObject.SetActive(false);
      var masterId = 0;
      var type = InGame.CharacterType.HomeNpc;

      // Player uses its character master's image id as a player figure, and the two maids map to
      // NPC ids 0 and 1. Any other value keeps the defaults, which are the same as Maid01.
      switch (expeditionCharacter.CharacterType) {
      case ExpeditionCharacterType.Player:
        masterId = expeditionCharacter.CharacterMaster.ImageId;
        type = InGame.CharacterType.HomePlayer;
        break;
      case ExpeditionCharacterType.Maid01:
        masterId = 0;
        type = InGame.CharacterType.HomeNpc;
        break;
      case ExpeditionCharacterType.Maid02:
        masterId = 1;
        type = InGame.CharacterType.HomeNpc;
        break;
      }

      // Placed at the view's position at unit scale, playing a downward walk.
      this._character = InGame.SSCharacter.Create(type, masterId, _spriteStudioView);
      this._character.UpdatePosition(_spriteStudioView.position);
      this._character.UpdateScale(Vector3.one);
      this._character.PlayWalk(Dir.DOWN, 1f, false);

      // One frame later, a player figure has its weapon and shield removed, and only then is the
      // image shown. The task is not awaited.
      WelneLio.TaskHelper.DelayFrame(1).OnSuccess(() => {
        if (type == InGame.CharacterType.HomePlayer) {
          _character.RemoveWeapon();
          _character.RemoveShield();
        }
        _characterRenderRawImage.gameObject.SetActive(true);

      }).FireAndForget();
    }

    /// <summary>
    /// Disposes the character before the base teardown runs.
    /// </summary>
    protected override void OnDestroyInternal() {
      HideCharacter();
      base.OnDestroyInternal();
    }

    private void HideCharacter() {
      if (this._character != null) {
        this._character.Visible = false;
        this._character.Dispose();
      }
    }
  }

  public class ExpeditionProgressDialogModel : global::WelneLio.ComponentModel.DisposeOnDetachingBindableBase {
    /// <summary>
    /// Holds the backing field so SetProperty can take it by ref. The cached event args use its
    /// name, which equals the view's nameof(ReminderTime) case.
    /// </summary>
    private struct NotifyRecord {
      public TimeSpan ReminderTime;
    }

    private NotifyRecord _value = new NotifyRecord();

    private static readonly PropertyChangedEventArgs ReminderTimeProperty = new PropertyChangedEventArgs(nameof(NotifyRecord.ReminderTime));

    private CurrentExpedition _currentExpedition;

    public ExpeditionProgressDialogModel(CurrentExpedition currentExpedition) {
      this._currentExpedition = currentExpedition;
    }

    public TimeSpan ReminderTime {
      get {
        return _value.ReminderTime;
      }
      set {
        this.SetProperty(ref this._value.ReminderTime, value, ReminderTimeProperty);
      }
    }

    /// <summary>
    /// Name and character are read live from the current expedition and raise no change notice.
    /// </summary>
    public String ExpeditionName { get { return _currentExpedition.ExpeditionMaster.Name; } }

    public ExpeditionCharacter ExpeditionCharacter { get { return _currentExpedition.Character; } }

    /// <summary>
    /// The one-second poll is registered only on the first attach, not at construction.
    /// </summary>
    protected override void OnFirstAttaching() {
      base.OnFirstAttaching();
      this.AddIntervalUpdate(this.UpdateLoop, TimeSpan.FromSeconds(1));
    }

    private void UpdateLoop() {
      ReminderTime = _currentExpedition.RemainingTime;
    }
  }
}
