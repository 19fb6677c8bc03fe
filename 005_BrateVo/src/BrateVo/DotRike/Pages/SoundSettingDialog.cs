/*
 * Lets the player adjust music and sound effect volume with two sliders, by touch or by gamepad.
 * Slider changes are written into the view model, which passes them to the option model. The
 * settings are saved when the app pauses or quits and when the dialog closes. With a gamepad
 * connected, up and down move a cursor between two selectables, and left and right nudge the
 * selected slider, whose change then reaches the model through the same slider subscription.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using WelneLio;
using WelneLio.UI.Controls;
using TaskNavigation.Navigatables.Dialogs;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages
{
    [DataContextType(typeof(SoundSettingDialogModel))]
    public class SoundSettingDialog : DialogBase, IDataContextType, IDialogUser, IAudioConsumer
    {
        [SerializeField]
        private Text _titleText;
        [SerializeField]
        private Selectable[] _volumeSelectables;
        [SerializeField]
        private Text _bgmLabelText;
        [SerializeField]
        private Slider _bgmSlider;
        [SerializeField]
        private Text _seLabelText;
        [SerializeField]
        private Slider _seSlider;
        [SerializeField]
        private CommonButton _closeButton;
        /// <summary>
        /// This is the selected volume row, kept in the range 0 to 1 by AddCursor. ChangeVolume
        /// treats 0 as the music slider and 1 as the effects slider.
        /// </summary>
        private int _cursor;

        Type IDataContextType.DataContextType
        {
            get { return typeof(SoundSettingDialogModel); }
        }

        public SoundSettingDialogModel ViewModel
        {
            get { return (SoundSettingDialogModel)DataContext; }
        }

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null)
                {
                    return;
                }
                this.SetBindingThis(ViewModel);
            });
		    this.SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                default:
                    break;
                }
            });
            if (ViewModel != null)
            {
                this.SetBindingThis(ViewModel);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
			this.OnStart();

            this.Play(SoundEffects.SystemOpenDialog);

            this._titleText.text = TermDefinition.SoundSettingDialog.Title;
            this._bgmLabelText.text = TermDefinition.SoundSettingDialog.BackgroundMusic;
            this._seLabelText.text = TermDefinition.SoundSettingDialog.SoundEffect;
            this._closeButton.Label = TermDefinition.Common.Close;
            this._closeButton.Sound = SoundEffects.SystemCancel;
        }

        /// <summary>
        /// The sliders are first set from the model. Later slider changes, including those made by
        /// ChangeVolume, are copied back into the model. All subscriptions go into
        /// DataContextDisposables, so they belong to the model that is bound now.
        /// </summary>
        private void SetBindingThis(SoundSettingDialogModel value)
        {
            this._bgmSlider.value = value.BgmVolume;
            this._seSlider.value = value.SeVolume;

            this.DataContextDisposables.Add(this._bgmSlider.OnValueChangedAsObservable().Subscribe(v =>
                {
                    value.BgmVolume = v;
                }));
            this.DataContextDisposables.Add(this._seSlider.OnValueChangedAsObservable().Subscribe(v =>
                {
                    value.SeVolume = v;
                }));

            // Saving on pause or quit as well as on closing keeps the values if the app stops
            // while the dialog is still open.
            var suspend = this.GetDataBagValue<ISuspend>();
            this.DataContextDisposables.Add(suspend.PausedOrQuitted.Subscribe(() =>
            {
                value.SaveClientConfig();
            }));
            this.DataContextDisposables.Add(this.Closing.Subscribe(() =>
            {
                value.SaveClientConfig();
            }));

            var gamePadController = this.GetDataBagValue<GamePadController>();
            gamePadController.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, this.DataContextDisposables, () =>
            {
                this.Close();
            });

            // Gamepad navigation is wired only when a pad is connected at bind time. AddCursor(0)
            // then selects the current row without moving the cursor.
            if (GamePadController.IsConnected)
            {
                this.DataContextDisposables.Add(gamePadController.Up.On.Subscribe(() =>
                {
                    this.AddCursor(-1);
                }));
                this.DataContextDisposables.Add(gamePadController.Down.On.Subscribe(() =>
                {
                    this.AddCursor(1);
                }));
                this.DataContextDisposables.Add(gamePadController.Right.On.Subscribe(() =>
                {
                    this.ChangeVolume(value, 0.05f);
                }));
                this.DataContextDisposables.Add(gamePadController.Left.On.Subscribe(() =>
                {
                    this.ChangeVolume(value, -0.05f);
                }));
                this.AddCursor(0);
            }
        }

        private int Cursor
        {
            get { return _cursor; }
        }

        /// <summary>
        /// Adds the step, clamps the cursor to 0..1 and selects that row. Example: cursor 1 with
        /// step +1 becomes 2 and is clamped back to 1; cursor 0 with step -1 becomes -1 and is set
        /// to 0. The selectables array therefore needs at least two entries.
        /// </summary>
        private void AddCursor(int val)
        {
            _cursor += val;

            if (_cursor < 0)
            {
                _cursor = 0;
            }
            else if (_cursor >= 2)
            {
                _cursor = 1;
            }

            _volumeSelectables[_cursor].Select();
        }

        /// <summary>
        /// Adds the step to the slider the cursor points at. Unity's Slider clamps the value to its
        /// range and raises its change event, which updates the model. Example: music at 0.5 with
        /// Right becomes 0.55.
        /// </summary>
        private void ChangeVolume(SoundSettingDialogModel model, float val)
        {
            switch (this.Cursor)
            {
                case 0:
                    _bgmSlider.value += val;
                    break;
                case 1:
                    _seSlider.value += val;
                    break;
            }
        }
    }
}
