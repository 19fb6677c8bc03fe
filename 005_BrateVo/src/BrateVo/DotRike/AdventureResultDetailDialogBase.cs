/*
 * Provides the view layer shared by the normal and replay adventure detail dialogs. It holds the
 * title, description, the character render view and a label/value text pair for each stat, plus
 * the seal trophy icons. It fills all of these from an AdventureResultDetailDialogModelBase.
 * Subclasses call Initialize during start to play the open sound and set the title. They call
 * UpdateAdventureResult when they bind a model. The dialog closes with an
 * AdventureResultDetailDialogResult.
 */
using System;
using WelneLio;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike
{
	public class AdventureResultDetailDialogBase : ResultDialogBase<AdventureResultDetailDialogResult>, IAudioConsumer, IDialogUser
	{
		/// <summary>
		/// A serializable label/value pair of Text components set in the inspector. SetProperty
		/// receives a copy, but it only writes through the referenced Text objects, so the copy
		/// still updates the UI.
		/// </summary>
		[Serializable]
		protected struct ResultProperty
		{
			[SerializeField] private Text _label;
			[SerializeField] private Text _value;

			public Text Label
			{
				get
				{
					return _label;
				}

				set
				{
					_label = value;
				}
			}

			public Text Value
			{
				get
				{
					return _value;
				}

				set
				{
					_value = value;
				}
			}
		}

		[SerializeField] private Text _titleText;
		[SerializeField] private Text _descriptionText;

		/// <summary>
		/// Protected so that subclasses can assign the render model directly when it changes.
		/// </summary>
		[SerializeField] protected RenderCharacterView _characterRenderView;

		[SerializeField] private ResultProperty _level;
		[SerializeField] private ResultProperty _hp;
		[SerializeField] private ResultProperty _power;
		[SerializeField] private ResultProperty _exp;
		[SerializeField] private ResultProperty _gold;
		[SerializeField] private ResultProperty _weapon;
		[SerializeField] private ResultProperty _shield;
		[SerializeField] private ResultProperty _accessory;
		[SerializeField] private ResultProperty _headgear;
		[SerializeField] private ResultProperty _turn;
		[SerializeField] private ResultProperty _time;
		[SerializeField] private ResultProperty _score;
		/// <summary>
		/// Unlike the other stat rows this one is protected, so subclasses can reach it.
		/// </summary>
		[SerializeField] protected ResultProperty _floor;
		[SerializeField] private ResultProperty _boostAbility;

		/// <summary>
		/// Protected because the derived detail dialog subscribes to its click; visibility is set
		/// here in SetTrophyIcon.
		/// </summary>
		[SerializeField] protected CommonButton _trophyIconButton;
		/// <summary>
		/// Indices 0 to 6 are read by SetTrophyIcon, so the array needs at least seven entries.
		/// </summary>
		[SerializeField] private CommonToggle[] _trophyIconToggles;

		public AdventureResultDetailDialogBase()
		{
		}

		/// <summary>
		/// Plays the dialog-open sound and sets the title text; subclasses call this from
		/// StartInternal.
		/// </summary>
		protected void Initialize()
		{
			this.Play(ResourceModel.SoundEffects.SystemOpenDialog);
			_titleText.text = TermDefinition.AdventureResultDetailDialog.Title;
		}

		/// <summary>
		/// A null seal type hides the trophy button. Otherwise each toggle checks its own flag with
		/// HasFlag, so several can be on at once; for example, LongFloors with SmallBag turns on
		/// toggles 0 and 5.
		/// </summary>
		private void SetTrophyIcon(SealType? type)
		{
			var hasValue = type.HasValue;
			_trophyIconButton.gameObject.SetActive(hasValue);
			if(hasValue)
			{
				var value = type.Value;
				_trophyIconToggles[0].IsOn = value.HasFlag(SealType.LongFloors);
				_trophyIconToggles[1].IsOn = value.HasFlag(SealType.ManyInhabitants);
				_trophyIconToggles[2].IsOn = value.HasFlag(SealType.ManyTresures);
				_trophyIconToggles[3].IsOn = value.HasFlag(SealType.WeakLevel);
				_trophyIconToggles[4].IsOn = value.HasFlag(SealType.WeakPower);
				_trophyIconToggles[5].IsOn = value.HasFlag(SealType.SmallBag);
				_trophyIconToggles[6].IsOn = value.HasFlag(SealType.NoBackPack);
			}
		}

		/// <summary>
		/// Shows the run's result: how it ended, the character as it came out, its stats and
		/// equipment, turns, time, score, start floor, boost and seals.
		/// </summary>
		protected void UpdateAdventureResult(AdventureResultDetailDialogModelBase value)
		{
			var result = value.AdventureResult;
			_descriptionText.text = result.ResultContent;
			// Assigns the render model here as well, so it is set even before any property change
			// reaches the subclass.
			_characterRenderView.DataContext = value.CharacterRenderViewModel;
			SetProperty(_level, TermDefinition.AdventureResultDetailDialog.Level, result.Level.ToSeparateString());
			SetProperty(_hp, TermDefinition.AdventureResultDetailDialog.HP, result.MaxHp.ToSeparateString());
			// Power is shown as current and maximum through the PowerFormat term.
			SetProperty(_power, TermDefinition.AdventureResultDetailDialog.Power, string.Format(TermDefinition.AdventureResultDetailDialog.PowerFormat, result.Power, result.MaxPower));
			SetProperty(_exp, TermDefinition.DungeonCharacterStatusDialog.ExperiencePoint, result.Exp.ToSeparateString());
			SetProperty(_gold, TermDefinition.AdventureResultDetailDialog.AcquiredGold, result.Gold.ToSeparateString());
			SetProperty(_weapon, TermDefinition.AdventureResultDetailDialog.Weapon, GetName(result.Weapon));
			SetProperty(_shield, TermDefinition.AdventureResultDetailDialog.Shield, GetName(result.Shield));
			SetProperty(_accessory, TermDefinition.AdventureResultDetailDialog.Accessory, GetName(result.Accessory));
			// Headgear uses the item master's name directly and falls back to the None term when
			// the master is null.
			SetProperty(_headgear, TermDefinition.Common.Headgear, result.HeadgearItemMaster?.Name ?? TermDefinition.Common.None);
			SetProperty(_turn, TermDefinition.Common.NumberOfTurns, result.ElapsedTurns.ToSeparateString());
			// Converts the elapsed seconds to a TimeSpan before digital formatting; for example,
			// 3725 seconds becomes 1:02:05.
			SetProperty(_time, TermDefinition.Common.ElapsedTime, TimeSpan.FromSeconds(result.ElapsedSeconds).FormatDigital());
			SetProperty(_score, TermDefinition.Common.Score, result.Score.ToSeparateString());
			// The start floor gets an F suffix; for example, a checkpoint floor of 5 shows as
			// "5F", and a fresh start shows as "1F".
			SetProperty(_floor, TermDefinition.AdventureResultDetailDialog.StartFloor, value.StartFloor + "F");
			SetProperty(_boostAbility, TermDefinition.Common.Boost, value.BoostAbilityText);
			SetTrophyIcon(result.Sealed);
		}

		/// <summary>
		/// Writes the label and the value into the pair's Text components.
		/// </summary>
		private static void SetProperty(ResultProperty property, string label, string value)
		{
			property.Label.text = label;
			property.Value.text = value;
		}

		/// <summary>
		/// A missing item shows the None term instead of a name.
		/// </summary>
		private static string GetName(RewardItem item)
		{
			return item == null ? TermDefinition.Common.None : item.GetDisplayName();
		}
	}
}
