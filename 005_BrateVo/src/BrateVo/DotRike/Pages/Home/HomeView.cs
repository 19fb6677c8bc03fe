/*
 * Runs the home screen. It binds a HomePageModel to buttons that open dialogs, and shows gold,
 * shop and dungeon badges, an expedition timer, fairy icons and boost state. SetBinding adds each
 * click, model and gamepad subscription to DataContextDisposables, and every handler starts a
 * fire-and-forget task or coroutine with the same model and token. The ad banner is shown on
 * binding and hidden again when the banner flag changes or the view is destroyed. When a gamepad
 * is connected at bind time, the directional buttons step a cursor through a fixed ring of
 * buttons, and A submits the one under it.
 */
namespace BrateVo.DotRike.Pages.Home 
{
	using DotRike.UI;
	using Dialog;
	using WelneLio;
	using WelneLio.Inventories;
	using WelneLio.UI.Controls;
	using BrateVo.Drama.Views.Unity;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading;
	using System.Threading.Tasks;
	using GeneratedCommon;
	using TaskNavigation.Navigatables.Dialogs;
	using UniRx;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;
	using UnityEngine.EventSystems;
	using GeneratedCommon.Tasks;
	using InGame;

	using _Definition = TermDefinition.HomePage;

	public class HomeView : HomeViewBase, global::IAudioConsumer, IComposite
	{
		[SerializeField] private CommonButton _characterChangeButton;
		[SerializeField] private Image _characterImage;
		[SerializeField] private Text _goldLabelText;
		[SerializeField] private Text _goldValueText;
		[SerializeField] private CommonButton _optionButton;
		[SerializeField] private CommonButton _rankingButton;
		[SerializeField] private CommonButton _shopButton;
		[SerializeField] private CanvasGroup _shopBadgeGroup;
		[SerializeField] private CommonButton _dungeonButton;
		[SerializeField] private CanvasGroup _dungeonBadgeGroup;
		[SerializeField] private CommonButton _expeditionButton;
		[SerializeField] private CommonButton _fairyButton;
		[SerializeField] private Animator _fairyAnimator;
		[SerializeField] private Image _fairyBreadIconImage;
		[SerializeField] private Image _fairyTipsIconImage;
		[SerializeField] private GameObject _expeditionTimeGroup;
		[SerializeField] private Text _expeditionTimeText;
		[SerializeField] private CommonButton _itemButton;
		[SerializeField] private CommonButton _trophyButton;
		[SerializeField] private CommonButton _boostButton;
		[SerializeField] private CommonButton _medalButton;
		[SerializeField] private HomePageCharacter _character;


		/// <summary>
		/// Assigned only in the gamepad branch of SetBinding, so it stays null when no pad was
		/// connected at binding; CurrentButton and AddCursor depend on it.
		/// </summary>
		private Button[] _buttons;
		/// <summary>
		/// Starts at the dungeon button and is not reset when a new binding is made.
		/// </summary>
		private int _cursorIndex = 0;
		/// <summary>
		/// Created once, then moved under whichever button the cursor is on.
		/// </summary>
		private RectTransform _cursorObject;

		protected override void StartInternal()
		{
			base.StartInternal();

			if (_goldLabelText != null) {
				_goldLabelText.text = _Definition.Gold;
			}
			_optionButton.Label = _Definition.OptionMenu;
			_dungeonButton.Label = _Definition.Dungeon;
			_itemButton.Label = _Definition.Baggages;
			_expeditionButton.Label = _Definition.Expedition;
			if (_fairyButton != null) {
				_fairyButton.Label = _Definition.Fairy;
			}
			_rankingButton.Label = TermDefinition.MemoriesDialog.Title;
			_shopButton.Label = _Definition.Shop;
			// Overwrites the OptionMenu label set above with the option dialog title whenever that
			// label is non-null.
			if (_optionButton.Label != null) {
				_optionButton.Label = TermDefinition.OptionMenuDialog.Title;
			}
			Camera.main.transform.position = Vector3.zero;
		}

		protected override void OnInitialized(CancellationToken ct)
		{
			base.OnInitialized(ct);

			// The home music starts once the view is initialized.
			this.Play(ResourceModel.Musics.BgmHome);
		}

		protected override Task OnDestroyAsync()
		{
			// Hides the banner that SetBinding showed before the base teardown runs.
			this.GetDataBagValue<AdManager>().HideAdBanner();

			return base.OnDestroyAsync();
		}

		protected override void OnDestroyInternal()
		{
			_character.HideCharacter();

			base.OnDestroyInternal();
		}

		private void Update()
		{
			_character.UpdateCharacter();
		}

		public override void SetBinding(HomePageModel value, CancellationToken ct)
		{
			var gamePad = this.GetDataBagValue<GamePadController>();

			// Builds the on-screen character and the header image from the model's last selected
			// character.
			_character.CreateCharacter(value);
			_characterImage.SetHeaderCharacterImage(value.LatestSelectedCharacterMaster.ImageId);

			// Every subscription goes into DataContextDisposables so it is released together with
			// the data context; the item dialog opens on equipment storage.
			this.DataContextDisposables.Add(_itemButton.Click.Subscribe(() => ShowItemSelectionDialogAsync(ItemStorageType.Equipment, null, ct).FireAndForget()));

			this.DataContextDisposables.Add(_dungeonButton.Click.Subscribe(() => ShowDungeonSelectionDialogAsync(value, ct).FireAndForget()));

			this.DataContextDisposables.Add(_expeditionButton.Click.Subscribe(() => ShowExpeditionSelectionDialogAsync(value, ct).FireAndForget()));

			this.DataContextDisposables.Add(_shopButton.Click.Subscribe(() => ShowShopDialogAsync(value, ct).FireAndForget()));

			this.DataContextDisposables.Add(_rankingButton.Click.Subscribe(() => ShowMemoriesDialogAsync(value, ct).FireAndForget()));

			this.DataContextDisposables.Add(_fairyButton.Click.Subscribe(() => ShowAcquiredBreadDialogAsync(value, ct).FireAndForget()));
			// The Start button is tied to the option button, and this call adds its own
			// registration to the disposables it is given.
			gamePad.ClickButtonDown(GamePadController.ButtonType.Start, _optionButton, this.DataContextDisposables, () => ShowOptionMenuDialogAsync(ct).FireAndForget());

			this.DataContextDisposables.Add(_trophyButton.Click.Subscribe(() => ShowTrophyAsync(value, ct).FireAndForget()));
			// Null counts as not acquired; the current value is also applied on the next line, not
			// only on later changes.
			this.DataContextDisposables.Add(value.HomeModel.IsAcquiredTrophy.Changed.Subscribe(e => _trophyButton.Interactable = e.Item ?? false));
			_trophyButton.Interactable = value.HomeModel.IsAcquiredTrophy.Item ?? false;

			// The boost and medal flows are coroutines that run as tasks.
			this.DataContextDisposables.Add(_boostButton.Click.Subscribe(() => TaskHelper.StartCoroutine(BoostIterator(value, ct)).FireAndForget()));

			this.DataContextDisposables.Add(_medalButton.Click.Subscribe(() => TaskHelper.StartCoroutine(ShowMedalDialogIterator(value, ct)).FireAndForget()));

			this.DataContextDisposables.Add(_characterChangeButton.Click.Subscribe(() => ChangeCharacterAsync(value, ct).FireAndForget()));
			this.DataContextDisposables.Add(_character.CharacterButton.Click.Subscribe(() => ChangeCharacterAsync(value, ct).FireAndForget()));

			var adManager = this.GetDataBagValue<AdManager>();
			// Any change to the flag hides the banner; the emitted value is ignored.
			this.DataContextDisposables.Add(value.HomeModel.HideAdBanner.Changed.Subscribe(_ => adManager.HideAdBanner()));
			adManager.ShowAdBanner();

			if (GamePadController.IsConnected) {
				// The array order is the cursor ring: Up and Right move forward from dungeon
				// toward trophy, and Down and Left move back. The option, boost, medal and
				// character-change buttons are not in the ring.
				_buttons = new[] {
					_dungeonButton.UIButton,
					_itemButton.UIButton,
					_expeditionButton.UIButton,
					_shopButton.UIButton,
					_rankingButton.UIButton,
					_fairyButton.UIButton,
					_trophyButton.UIButton
				};

				if (_cursorObject == null) {
					CreateCursor();
				}

				// The button is passed as a function, so the target is resolved on each press
				// rather than at binding time.
				this.DataContextDisposables.Add(gamePad.ButtonDown(GamePadController.ButtonType.Up, () => CurrentButton, () => {
					AddCursor(1);
				}));

				this.DataContextDisposables.Add(gamePad.ButtonDown(GamePadController.ButtonType.Right, () => CurrentButton, () => {
					AddCursor(1);
				}));

				this.DataContextDisposables.Add(gamePad.ButtonDown(GamePadController.ButtonType.Down, () => CurrentButton, () => {
					AddCursor(-1);
				}));

				this.DataContextDisposables.Add(gamePad.ButtonDown(GamePadController.ButtonType.Left, () => CurrentButton, () => {
					AddCursor(-1);
				}));

				// Submits the current button through a new PointerEventData built from the current
				// EventSystem.
				this.DataContextDisposables.Add(gamePad.ButtonDown(GamePadController.ButtonType.A, () => CurrentButton, () => {
					CurrentButton.OnSubmit(new PointerEventData(EventSystem.current));
				}));
			}
		}

		/// <summary>
		/// The character and headgear ids are taken before the selection dialog opens and compared
		/// after it succeeds. For example, if the previous id is 3 and the dialog returns 5, the
		/// model and header image are updated and the change coroutine runs. If it returns null or
		/// 3 but the headgear changed, only the coroutine runs. If neither changed, a completed
		/// task is returned.
		/// </summary>
		private Task ChangeCharacterAsync(HomePageModel model, CancellationToken ct)
		{
			var prevCharacterId = model.LatestSelectedCharacterMaster.Id;
			var prevHeadgearId = model.LatestEquippedHeadgearId;

			return CharacterSelectionAsync(null, prevCharacterId, ct).OnSuccessWithTask(characterId => {
				// The headgear is read back from the model, because the dialog may change it
				// there.
				var isHeadgearChanged = model.LatestEquippedHeadgearId != prevHeadgearId;
				var isCharacterChanged = characterId != null && prevCharacterId != characterId.Value;

				if (isCharacterChanged || isHeadgearChanged) {
					if (isCharacterChanged) {
						model.SetLatestSelectedCharacter(characterId.Value);
						var imageId = model.LatestSelectedCharacterMaster.ImageId;
						_characterImage.SetHeaderCharacterImage(imageId);
					}
					return TaskHelper.StartCoroutine(_character.ChangeCharacterIterator(model, model.LatestSelectedCharacterMaster, ct));
				}
				return Task.CompletedTask;
			});
		}

		/// <summary>
		/// When IsBoosting is true, asks whether to remove the boost; when it is false or null,
		/// shows the exp boost dialog. Only a true result changes the boost and shows the matching
		/// message.
		/// </summary>
		private IEnumerator BoostIterator(HomePageModel value, CancellationToken ct)
		{
			if (value.HomeModel.IsBoosting.Item == true) {
				var t = this.GetDialogGroup().ShowAsync(TermDefinition.HomeView.ConfirmRemoveBoost, CommonDialogMode.YesNo);
				yield return t;
				if (t.Result) {
					value.HomeModel.SetBoost(false);
					yield return this.GetDialogGroup().ShowAsync(TermDefinition.HomeView.BoostEnd);
				}
			} else {
				var dm = this.GetDataBagValue<DialogModelFactory>().CreateExpBoost();
				var t = this.GetDialogGroup().ShowAsync<bool>(dm);
				yield return t;
				if (t.Result) {
					value.HomeModel.SetBoost(true);
					yield return this.GetDialogGroup().ShowAsync(TermDefinition.HomeView.BoostStart);
				}
			}
		}

		#region GamePad

		/// <summary>
		/// Only valid after the gamepad branch of SetBinding has filled _buttons.
		/// </summary>
		private Button CurrentButton
		{
			get { return _buttons[_cursorIndex]; }
		}

		private void CreateCursor()
		{
			var obj = InGame.UnityUtils.CreateUIView("Prefabs/UI/HomeCursor", gameObject);
			obj.SetActive(false);
			_cursorObject = obj.GetComponent<RectTransform>();
		}

		/// <summary>
		/// Reparents the cursor under the current button, centres it, shows it, and selects that
		/// button so the EventSystem focus follows the cursor.
		/// </summary>
		private void SetCursor(int index)
		{
			_cursorObject.SetParent(CurrentButton.transform);
			_cursorObject.anchoredPosition = Vector3.zero;
			_cursorObject.gameObject.SetActive(true);
			CurrentButton.Select();
		}

		/// <summary>
		/// Steps the index with wraparound and skips non-interactable buttons. With seven buttons,
		/// index 6 plus 1 gives 7, which wraps to 0; if that button is disabled, the loop goes on
		/// to 1.
		/// </summary>
		private void AddCursor(int add)
		{
			while (true) {
				_cursorIndex += add;
				if (_cursorIndex < 0) {
					_cursorIndex = _buttons.Length - 1;
				} else if (_cursorIndex >= _buttons.Length) {
					_cursorIndex = 0;
				}
				if (CurrentButton.IsInteractable()) {
					SetCursor(_cursorIndex);
					break;
				}
			}
		}

		#endregion

		public override void SetIsNewSellingItem(bool value)
		{
			// Shows or hides the badge through alpha only, so the object stays active.
			_shopBadgeGroup.alpha = value ? 1 : 0;
		}

		public override void SetIsNewDungeonItem(bool value)
		{
			_dungeonBadgeGroup.alpha = value ? 1 : 0;
		}

		public override void SetGold(int value)
		{
			// The separated number gets a G suffix.
			_goldValueText.text = string.Format ("{0}G", value.ToSeparateString ());
		}

		public override void SetRemainingTime(TimeSpan? value)
		{
			// The timer is visible only while a value exists; a negative remaining time shows the
			// finished text instead of a countdown.
			_expeditionTimeGroup.SetActive(value != null);
			if (value != null) {
				if (value < TimeSpan.Zero) {
					_expeditionTimeText.text = TermDefinition.HomePage.ExpeditionStatusFinished;
				} else {
					_expeditionTimeText.text = value.Value.Format ();
				}
			}
		}

		public override void SetCanAcquisitionBread(bool value)
		{
			// The bread and tips icons are exclusive: one is white and the other clear.
			_fairyBreadIconImage.color = value ? Color.white : Color.clear;
			_fairyTipsIconImage.color = !value ? Color.white : Color.clear;
		}

		public override void SetIsBoosting(bool value)
		{
			// The boost state is shown through the IsOn bool of the button's Animator.
			var animator = _boostButton.GetComponent<Animator>();
			animator.SetBool("IsOn", value);
		}
	}
}
