/*
 * Shows one selectable expedition in a list: its image, its name on a button, and a lock icon that
 * shows while the expedition is locked. Button clicks are forwarded through _Click with this view
 * as the sender, and Result exposes the bound expedition master to whoever receives the click. The
 * model computes IsLocked at construction and recomputes it on each unlock change. The view
 * updates the icon when the IsLocked notice arrives.
 */
using System;
using System.ComponentModel;
using WelneLio;
using WelneLio.ComponentModel;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Home {
  [global::WelneLio.DataContextType(typeof(ExpeditionSelectionContentModel))]
  public class ExpeditionSelectionContent : CommonView,
    IDataContextType, IViewResult<ExpeditionMaster> {
    #region FIELDS [SerializeField]

    [SerializeField]
    private Image _dungeonImage;
    [SerializeField]
    private UI.CommonButton _contentButton;
    [SerializeField]
    private CanvasGroup _lockIconGroup;

    #endregion FIELDS [SerializeField]

    Type IDataContextType.DataContextType {
      get {
        return typeof(ExpeditionSelectionContentModel);
      }
    }

    public ExpeditionSelectionContentModel ViewModel {
      get {
        return (ExpeditionSelectionContentModel)DataContext;
      }
    }

    private void OnStart() {

      DataContextChanged.Subscribe(dc => {
        if (this.ViewModel == null) {
          return;
        }
        this.SetBindingThis(this.ViewModel);
        this.SetIsLocked(this.ViewModel == null ? false : this.ViewModel.IsLocked);
      });

      this.SourcePropertyChangedEvent.Subscribe(value => {
        switch (value.EventArgs.PropertyName) {
        case nameof(this.ViewModel.IsLocked):
          this.SetIsLocked(this.ViewModel == null ? false : this.ViewModel.IsLocked);
          break;
        case nameof(this.ViewModel.Master):
          break;
        }
      });

      if (this.ViewModel != null) {
        this.SetBindingThis(this.ViewModel);
        this.SetIsLocked(this.ViewModel == null ? false : this.ViewModel.IsLocked);
      }
    }

    protected override void StartInternal() {
      base.StartInternal();
      this.OnStart();

      // The subscription joins Disposables, tying it to the view's life rather than to one model.
      this.Disposables.Add(_contentButton.Click.Subscribe(() => {
        this._Click.OnNext(this);
      }));
    }

    #region BINDING

    private void SetBindingThis(ExpeditionSelectionContentModel value) {
      // Result follows the last bound model, so a click reports the expedition currently shown.
      Result = value.Master;
      this._dungeonImage.SetExpeditionImage(value.Master.ImageId);
      this._contentButton.Label = value.Master.Name;
    }

    private void SetIsLocked(bool value) {
      // Alpha 1 shows the icon and 0 hides it, so a locked expedition shows it.
      this._lockIconGroup.alpha = value ? 1 : 0;
    }

    #endregion BINDING

    public ExpeditionMaster Result { get; private set; }
  }

  public class ExpeditionSelectionContentModel : global::WelneLio.ComponentModel.DisposeOnDetachingBindableBase {
    private struct NotifyRecord {
      public bool IsLocked;
    }

    private NotifyRecord _value = new NotifyRecord();

    private static readonly PropertyChangedEventArgs IsLockedProperty = new PropertyChangedEventArgs(nameof(NotifyRecord.IsLocked));

    public ExpeditionSelectionContentModel(ExpeditionMaster master, BrateVo.DotRike.Game.Children.ExpeditionModel model) {
      this.Master = master;
      // Locked means not unlocked: IsUnlocked(id) false gives IsLocked true and alpha 1 in the
      // view. The recheck below runs on every UnlockedChanged, whatever its payload, and is
      // released with the model's Disposables.
      this.IsLocked = !model.IsUnlocked(master.Id);
      this.Disposables.Add(model.UnlockedChanged.Subscribe(_ => {
        this.IsLocked = !model.IsUnlocked(master.Id);
      }));
    }

    public bool IsLocked {
      get {
        return _value.IsLocked;
      }
      set {
        this.SetProperty(ref this._value.IsLocked, value, IsLockedProperty);
      }
    }

    public ExpeditionMaster Master { get; private set; }
  }
}
