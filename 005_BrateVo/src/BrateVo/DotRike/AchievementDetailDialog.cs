/*
 * Shows a dialog that lists achievement conditions, one row per entry of the model's dictionary.
 * StartInternal plays the open sound, sets the title and close label, and binds gamepad B to
 * closing. It also calls OnStart, which fills the rows at once and again whenever the data context
 * or the DungeonAchievement property changes. Each row reveals as many toggles as there are
 * entries and switches on the toggle at its own index, so the toggles mark the row's position in
 * the sequence.
 */
using GeneratedCommon;
using GeneratedCommon.Data;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike
{
	[WelneLio.DataContextType(typeof(AchievementDetailDialogModel))]
	public class AchievementDetailDialog : DialogBase
	{
	    /// <summary>
	    /// Serialized per-row references: a container to reveal, the toggles used as position
	    /// markers, and the condition text.
	    /// </summary>
	    [Serializable]
	    struct AchievementProperty
	    {
	        [SerializeField] private GameObject _group;
	        [SerializeField] private Toggle[] _toggle;
	        [SerializeField] private Text _text;

	        public GameObject Group
	        {
	            get { return _group; }
	        }

	        public Toggle[] Toggle
	        {
	            get { return _toggle; }
	        }

	        public Text Text
	        {
	            get { return _text; }
	        }
	    }

		[SerializeField] private Text _titleText;
        [SerializeField] private AchievementProperty[] _achivementContent;
        [SerializeField] private CommonButton _closeButton;

		public AchievementDetailDialogModel ViewModel
		{
			get { return (AchievementDetailDialogModel)DataContext; }
		}

		private void OnStart()
		{
			DataContextChanged.Subscribe((dc) =>
			{
				if (ViewModel == null) return;

				this.SetDungeonAchievement(ViewModel?.DungeonAchievement);
			});
			SourcePropertyChangedEvent.Subscribe((value) =>
			{
				switch (value.EventArgs.PropertyName)
				{
					case "DungeonAchievement":
						this.SetDungeonAchievement(ViewModel?.DungeonAchievement);
						break;
				}
			});

			if (ViewModel != null)
			{
				this.SetDungeonAchievement(ViewModel?.DungeonAchievement);
			}
		}

		protected override void StartInternal()
		{
			base.StartInternal();
			OnStart();

		    this.Play(SoundEffects.SystemOpenDialog);

            _titleText.text = TermDefinition.DungeonDetailDialog.AcquisitionCondition;

            _closeButton.Label = TermDefinition.Common.Close;
		    _closeButton.Sound = SoundEffects.SystemCancel;
            // Gamepad B is routed to _closeButton and closes the dialog; the registration is added
            // to this.Disposables.
            this.GetDataBagValue<GamePadController>()
		        .ClickButtonDown(GamePadController.ButtonType.B, _closeButton, this.Disposables, () => this.Close());
        }

	    private void SetDungeonAchievement(Dictionary<DungeonAchievementType, bool> value)
	    {
	        // Rows follow the dictionary's enumeration order; the array needs at least value.Count
	        // rows, and each row needs at least value.Count toggles.
	        for (var i = 0; i < value.Count; i++)
	        {
	            var achievement = value.ElementAt(i);
	            _achivementContent[i].Group.SetActive(true);

	            for (var j = 0; j < value.Count; j++)
	            {
	                _achivementContent[i].Toggle[j].gameObject.SetActive(true);
	            }

	            // Only the toggle at the row's own index is turned on, and the others keep their
	            // state. For example, with three entries row 1 shows toggles 0–2 with toggle 1 on.
	            _achivementContent[i].Toggle[i].isOn = true;

	            _achivementContent[i].Text.text = achievement.Key.Format();
	        }
	    }
	}

	public class AchievementDetailDialogModel : BindableBase
	{
		public Dictionary<DungeonAchievementType, bool> DungeonAchievement { get; private set; }

		public AchievementDetailDialogModel(Dictionary<DungeonAchievementType, bool> achievement)
		{
			this.DungeonAchievement = achievement;
		}
	}
}
