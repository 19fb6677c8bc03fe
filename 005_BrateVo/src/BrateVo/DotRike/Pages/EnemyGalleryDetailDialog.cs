/*
 * Shows one enemy's gallery entry: its name, type, kill and crystal-drop counts, and an animated
 * sprite that turns when dragged and reacts when poked. EnemyGalleryDetailDialogModel holds the
 * entries and the index of the one shown. Prev and next input calls AddIndex, and the new
 * EnemyAchievement raises a property change. The dialog handles that change in
 * SetEnemyAchievement, which refills the texts and rebuilds the sprite. Each new animation
 * coroutine cancels the previous one through the shared _cts field. StartInternal must clear the
 * sprite view before OnStart, because building the character parents it under that view.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using GeneratedCommon.Tasks;
using WelneLio.ComponentModel;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using TaskNavigation.Navigatables.Dialogs;
using UniRx;

namespace BrateVo.DotRike.Pages
{
    [DataContextType(typeof(EnemyGalleryDetailDialogModel))]
    public class EnemyGalleryDetailDialog : DialogBase, IDataContextType
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private RawImage _characterRenderRawImage;
        [SerializeField] private CommonButton _prevButton;
        [SerializeField] private CommonButton _nextButton;
        [SerializeField] private CommonButton _nudgeButton;
        [SerializeField] private Text _typeLabelText;
        [SerializeField] private Text _typeValueText;
        [SerializeField] private Text _killedCountLabelText;
        [SerializeField] private Text _killedCountValueText;
        [SerializeField] private Text _crystalCountLabelText;
        [SerializeField] private Text _crystalCountValueText;
        [SerializeField] private Text _crystalDescriptionText;
        [SerializeField] private Text _descriptionText;
        [SerializeField] private CommonButton _closeButton;
        /// <summary>
        /// Parent for the sprite character, taken from the data bag in StartInternal, where its
        /// existing children are destroyed.
        /// </summary>
        Transform _spriteStudioView;

        /// <summary>
        /// Current sprite; each time a new entry is shown, the old one is disposed and replaced.
        /// </summary>
        InGame.SSCharacter _character;
        /// <summary>
        /// Facing used by every walk, attack and damage animation; drags change it, and the idle
        /// cycle resets it to Dir._D when it ends.
        /// </summary>
        Dir _dir = Dir._D;

        /// <summary>
        /// Horizontal drag distance, in pointer units, for one step of turning.
        /// </summary>
        const int DragThreshold = 50;
        /// <summary>
        /// Cancels the running idle or nudge coroutine; it is replaced whenever a new coroutine
        /// starts.
        /// </summary>
        CancellationTokenSource _cts;

        Type IDataContextType.DataContextType => typeof(EnemyGalleryDetailDialogModel);

        public EnemyGalleryDetailDialogModel ViewModel => (EnemyGalleryDetailDialogModel)DataContext;

        void OnStart()
        {
            // Later data-context swaps rebind the buttons and redraw the entry.
            this.DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null)
                {
                    return;
                }

                SetBindingThis(ViewModel);
                SetEnemyAchievement(ViewModel?.EnemyAchievement);
            });

            SourcePropertyChangedEvent.Subscribe(value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    // Raised when AddIndex moves to another entry.
                    case nameof(EnemyGalleryDetailDialogModel.EnemyAchievement):
                        SetEnemyAchievement(ViewModel?.EnemyAchievement);
                        break;
                    // Button visibility is set only in SetBindingThis, so these notifications
                    // change nothing here.
                    case nameof(EnemyGalleryDetailDialogModel.PrevButtonEnable):
                        break;
                    case nameof(EnemyGalleryDetailDialogModel.NextButtonEnable):
                        break;
                }
            });

            // Covers a data context that was already set before OnStart ran.
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
                SetEnemyAchievement(ViewModel?.EnemyAchievement);
            }
        }

        /// <summary>
        /// Turns p steps from startDir around the 8 directions and wraps both ways. For a start
        /// index s, p = 3 gives (s+3)%8, and p = -1 gives (7+s)%8, one step back. For p = -9, |p+1|
        /// % 8 is 0, so the result is (7+s)%8 again.
        /// </summary>
        void SetDir(Dir startDir, int p)
        {
            var prevDir = _dir;

            if (p >= 0)
            {
                _dir = (Dir)((p + (int)startDir) % 8);
            }
            else
            {
                _dir = (Dir)((7 - (Mathf.Abs(p + 1) % 8) + (int)startDir) % 8);
            }

            // Restarting the walk only when the facing actually changes keeps repeated drag events
            // at the same step from replaying the animation.
            if (prevDir != _dir)
            {
                _character.PlayWalk(_dir, 1.0f, false);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            this.Play(SoundEffects.SystemOpenDialog);
            _typeLabelText.text = TermDefinition.EnemyGalleryDetailDialog.Type;
            _killedCountLabelText.text = TermDefinition.EnemyGalleryDetailDialog.KilledCounts;
            _crystalCountLabelText.text = TermDefinition.EnemyGalleryDetailDialog.CrystalCounts;
            _closeButton.Label = TermDefinition.Common.Close;
            _closeButton.Sound = SoundEffects.SystemCancel;
            _nudgeButton.Sound = SoundEffects.EnemyDamage;

            var ctrl = this.GetDataBagValue<GamePadController>();
            // Bound to Disposables, so B and the close button keep closing the dialog for its
            // whole lifetime, not just the current data context.
            ctrl.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () => { Close(); });

            _spriteStudioView = this.GetDataBagValue<Transform>("SpriteStudioRenderTextureCameraView");
            // Clears characters left in the shared view before this dialog builds its own.
            foreach (Transform child in _spriteStudioView)
            { 
                WelneLio.UI.Controls.AsyncFrameworkElement.Destroy(child.gameObject);
            }

            // Must come after _spriteStudioView is set, since the first SetEnemyAchievement call
            // builds the character under it.
            OnStart();
        }

        void SetBindingThis(EnemyGalleryDetailDialogModel value)
        {
            var ctrl = this.GetDataBagValue<GamePadController>();

            // Left and Right on the gamepad move the index by one through the model, which then
            // raises EnemyAchievement; registrations go into DataContextDisposables.
            _prevButton.gameObject.SetActive(value.PrevButtonEnable);
            ctrl.ClickButtonDown(GamePadController.ButtonType.Left, _prevButton, DataContextDisposables, () => { value.AddIndex(-1); });

            _nextButton.gameObject.SetActive(value.NextButtonEnable);
            ctrl.ClickButtonDown(GamePadController.ButtonType.Right, _nextButton, DataContextDisposables, () => { value.AddIndex(1); });
        }

        void SetEnemyAchievement(GalleryAchievementEnemy value)
        {
            var data = value;
            var master = data.EnemyMaster;

            _titleText.text = master.Name;
            _typeValueText.text = master.Type.Format();
            _killedCountValueText.text = string.Format(TermDefinition.EnemyGalleryDetailDialog.KilledCountsFormat, data.KilledCount.ToSeparateString());

            // The crystal lines are shown only for enemies whose drop has a positive probability;
            // otherwise the NotDropped term is shown and the description is cleared.
            if (master.DropCrystal != null && master.DropCrystal.Probability > 0)
            {
                _crystalCountValueText.text = string.Format(
                    TermDefinition.EnemyGalleryDetailDialog.CrystalCountsFormat,
                    data.CrystalDroppedCount.ToSeparateString());
                var crystal = master.DropCrystal.ItemMaster;
                _crystalDescriptionText.text = TermDefinition.EnemyGalleryDetailDialog.CrystalDescription;
                // The crystal's description appears only after at least one drop has been counted;
                // until then "???" follows the CrystalDescription prefix.
                if (data.CrystalDroppedCount > 0)
                {
                    _crystalDescriptionText.text += crystal.Description;
                }
                else
                {
                    _crystalDescriptionText.text += "???";
                }
            }
            else
            {
                _crystalCountValueText.text = TermDefinition.EnemyGalleryDetailDialog.NotDropped;
                _crystalDescriptionText.text = string.Empty;
            }

            _descriptionText.text = master.Description;

            // Each entry change rebuilds the sprite and restarts its animations.
            CreateSSCharacter(master);
        }

        void CreateSSCharacter(EnemyMaster master)
        {
            // Disposes the previous entry's sprite so only one character sits in the view.
            if (_character != null)
            {
                _character.Dispose();
                _character = null;
            }

            _character = InGame.SSCharacter.Create(InGame.CharacterType.HomeEnemy, master.ImageId, _spriteStudioView);
            _character.UpdatePosition(_spriteStudioView.position);
            _character.UpdateScale(Vector3.one);
            // Starts in the StatusType.Nemuri status with its icon hidden; the end of
            // WaitAnimationIterator shows the icon again and plays sleep.
            _character.OnStatusAdded(StatusType.Nemuri);
            _character.DeactivateStatusIcon();

            // Cancelling first stops the previous entry's idle coroutine from animating the new
            // character.
            if (_cts != null)
            {
                _cts.Cancel();
                _cts = null;
            }

            _cts = NavigationToken.ToCancellationTokenSourceOneWay();
            TaskHelper.StartCoroutine(WaitAnimationIterator(_cts.Token), _cts.Token, gameObject);

            var ctrl = this.GetDataBagValue<GamePadController>();
            // A or the nudge button replaces whatever coroutine is running with the
            // damage-then-idle sequence.
            ctrl.ClickButtonDown(GamePadController.ButtonType.A, _nudgeButton, DataContextDisposables, () =>
            {
                if (_cts != null)
                {
                    _cts.Cancel();
                    _cts = null;
                }

                _cts = this.NavigationToken.ToCancellationTokenSourceOneWay();
                TaskHelper.StartCoroutine(WaitNudgeAnimationIterator(_cts.Token), _cts.Token, gameObject);
            });

            _dir = Dir._D;

            // startDir is captured by both drag handlers below and updated at the start of each
            // drag.
            Dir startDir = _dir;
            // The drag handlers are attached to the nudge button's object, so dragging across that
            // button turns the sprite while a tap nudges it.
            var trigger = _nudgeButton.UIButton.gameObject.AddComponent<UnityEngine.EventSystems.EventTrigger>();
            EventTrigger.Entry drag = new EventTrigger.Entry();
            drag.eventID = EventTriggerType.Drag;
            drag.callback.AddListener((data) =>
            {
                _character.DeactivateStatusIcon();
                var ped = (PointerEventData)data;
                // The offset is truncated toward zero. With DragThreshold 50, dx = 120 gives p =
                // 2, dx = -30 gives 0, and dx = -60 gives -1, so any movement within 49 of the
                // press point keeps startDir.
                SetDir(startDir, (int)((ped.position.x - ped.pressPosition.x) / DragThreshold));
            });
            EventTrigger.Entry beginDrag = new EventTrigger.Entry();
            beginDrag.eventID = EventTriggerType.BeginDrag;
            beginDrag.callback.AddListener((data) =>
            {
                // Each drag measures from the facing at its start, so consecutive drags add up
                // instead of snapping back.
                startDir = _dir;
            });
            trigger.triggers.Add(drag);
            trigger.triggers.Add(beginDrag);
        }

        /// <summary>
        /// Idle cycle: waits a random delay, plays an attack facing _dir, then walks, until
        /// cancelled or ten attacks have played.
        /// </summary>
        IEnumerator WaitAnimationIterator(CancellationToken ct)
        {
            int loopCount = 0;

            while (!ct.IsCancellationRequested)
            {
                // Random.Range with int arguments excludes the maximum, so the delay is 3 or 4 in
                // TaskHelper.Delay's units.
                yield return TaskHelper.Delay(UnityEngine.Random.Range(3, 5), this, ct);

                if (ct.IsCancellationRequested)
                {
                    break;
                }

                // loopCount reaches 11 only after ten attacks, so the cycle stops after the
                // eleventh delay.
                if (++loopCount > 10)
                {
                    break;
                }

                _character.PlayAttack(_dir);
                yield return TaskHelper.StartCoroutine(_character.WaitAnimation(), ct, gameObject);

                if (ct.IsCancellationRequested)
                {
                    break;
                }

                _character.PlayWalk(_dir, 1.0f, false);
            }

            // Reached when the loop exits: the sprite faces Dir._D again, shows its status icon
            // and plays sleep.
            _dir = Dir._D;
            _character.ActivateStatusIcon();
            _character.PlaySleep();
        }

        /// <summary>
        /// Plays the damage animation facing _dir, then hands over to a fresh idle cycle with the
        /// same token, so a nudge restarts the ten-attack count.
        /// </summary>
        IEnumerator WaitNudgeAnimationIterator(CancellationToken ct)
        {
            _character.DeactivateStatusIcon();
            _character.PlayDamage(_dir);

            yield return TaskHelper.StartCoroutine(_character.WaitAnimation(), ct, gameObject);

            // Cancellation here returns without reaching the sleep reset at the end of
            // WaitAnimationIterator.
            if (ct.IsCancellationRequested)
            {
                yield break;
            }

            _character.PlayWalk(_dir, 1.0f, false);

            yield return WaitAnimationIterator(ct);
        }

        protected override void OnDestroyInternal()
        {
            base.OnDestroyInternal();

            // Disposes the sprite created for the last shown entry.
            _character.Dispose();
        }
    }

    /// <summary>
    /// Keeps the gallery's entry list and the index of the shown entry, and exposes that entry as
    /// the notifying EnemyAchievement property.
    /// </summary>
    public class EnemyGalleryDetailDialogModel : DisposeOnDetachingBindableBase
    {
        static readonly PropertyChangedEventArgs EnemyAchievementProperty = new PropertyChangedEventArgs(nameof(EnemyAchievement));

        /// <summary>
        /// Backing storage for the notifying property, written through SetProperty with the cached
        /// event args.
        /// </summary>
        struct NotifyRecord
        {
            public GalleryAchievementEnemy EnemyAchievement;
        }

        NotifyRecord _value;
        EnemyGallerySelectionContentModel[] _contentModels;
        int _index;

        public GalleryAchievementEnemy EnemyAchievement
        {
            get { return _value.EnemyAchievement; }
            set { SetProperty(ref _value.EnemyAchievement, value, EnemyAchievementProperty); }
        }

        public bool PrevButtonEnable { get; private set; }
        public bool NextButtonEnable { get; private set; }

        public EnemyGalleryDetailDialogModel(int index, EnemyGallerySelectionContentModel[] contentModels)
        {
            _contentModels = contentModels;
            _index = index;

            // Prev and next are enabled together, and only when more than one entry is unlocked;
            // with a single unlocked entry, stepping would land on it again.
            NextButtonEnable = PrevButtonEnable = _contentModels.Count(x => x.IsUnlocked) > 1;

            // A step of 0 loads the starting entry without moving the index, so the index passed
            // in must point at an unlocked entry.
            AddIndex(0);
        }

        /// <summary>
        /// Moves the index by value, wrapping past either end, and keeps stepping in the same
        /// direction until it lands on an unlocked entry. With 5 entries, index 4 and value 1,
        /// index 5 wraps to 0; if entry 0 is locked, it goes on to 1. A wrap resets to 0 or the
        /// last index whatever the overshoot. The loop ends only on an unlocked entry, so at least
        /// one must exist.
        /// </summary>
        public void AddIndex(int value)
        {
            for(; ;)
            {
                _index += value;

                if (_index >= _contentModels.Length)
                {
                    _index = 0;
                }
                else if (_index < 0)
                {
                    _index = _contentModels.Length - 1;
                }

                if (_contentModels[_index].IsUnlocked)
                {
                    break;
                }
            }

            // Setting the property notifies the dialog, which redraws the entry and rebuilds the
            // sprite.
            EnemyAchievement = _contentModels[_index].EnemyAchievement;
        }
    }
}
