/*
 * Plays an achievement animation in a dialog, then closes the dialog. At start, and on any
 * data-context change to a non-null model, SetBindingThis runs StartAnimationIterator as a task
 * and closes the dialog when the task ends. The iterator fills one icon and text slot per
 * PrevAchievement entry and fires "Pre" on entries that were already true and did not change. It
 * also queues the animators of changed entries into two shared lists. PlayAnimationIterator then
 * fires "New" on each queued pair in turn, with a sound and delays.
 */
using GeneratedCommon;
using GeneratedCommon.Tasks;
using GeneratedCommon.Data;
using WelneLio;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike
{
	[WelneLio.DataContextType(typeof(AchievementAnimationDialogModel))]
	public class AchievementAnimationDialog : DialogBase
	{
		[SerializeField] private CanvasGroup _contentCanvasGroup;
		[SerializeField] private Image[] _achievementIcons;
		[SerializeField] private Animator[] _iconAnimators;
		[SerializeField] private Text[] _achievementTexts;
		[SerializeField] private Animator[] _textAnimators;

	    /// <summary>
	    /// Cleared and filled by StartAnimationIterator, read by PlayAnimationIterator; icon and
	    /// text animators are added together, so index i in both lists is the same achievement.
	    /// </summary>
	    private List<Animator> _newIconAnimators = new List<Animator>();
	    private List<Animator> _newTextAnimators = new List<Animator>();


		public AchievementAnimationDialogModel ViewModel
		{
			get { return (AchievementAnimationDialogModel)DataContext; }
		}

		private void OnStart()
		{
			DataContextChanged.Subscribe((dc) =>
			{
				if (ViewModel == null) return;

				this.SetBindingThis(ViewModel);
			});
			SourcePropertyChangedEvent.Subscribe((value) =>
			{
				switch (value.EventArgs.PropertyName)
				{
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
			OnStart();
		}

		private void SetBindingThis(AchievementAnimationDialogModel value)
		{
		    // The dialog closes only after the whole sequence, including the final 2-second pause
		    // in PlayAnimationIterator, has finished.
		    StartAnimationAsync(value).Then(_ =>
		    {
		        this.Close();
		    });
        }


        public Task StartAnimationAsync(AchievementAnimationDialogModel value)
        {
            return StartAnimationIterator(value).StartCoroutine();
        }

        private IEnumerator StartAnimationIterator(AchievementAnimationDialogModel value)
        {
            // 後述で使用するが、現在の状態を表すトリガはここで予め起動しておかないといけないのでここで処理を描画する
            for (var i = 0; i < value.PrevAchievement.Count; i++)
            {
                // Slots are indexed by dictionary position, so each serialized array needs at
                // least PrevAchievement.Count elements.
                _achievementIcons[i].gameObject.SetActive(true);
                _achievementTexts[i].gameObject.SetActive(true);

                var achievement = value.PrevAchievement.ElementAt(i);
                // The last Text among the children, inactive ones included, is treated as the
                // shadow and receives the same string.
                var shadow = _achievementTexts[i].GetComponentsInChildren<Text>(true).Last();

                var text = achievement.Key.Format();
                _achievementTexts[i].text = text;
                shadow.text = text;
            }
            // Content becomes visible only after every text is filled in.
            _contentCanvasGroup.alpha = 1;

            _newIconAnimators.Clear();
            _newTextAnimators.Clear();

            // This pass uses the same ElementAt order as the first loop, so slot i refers to the
            // same achievement in both.
            for (var i = 0; i < value.PrevAchievement.Count; i++)
            {
                var prev = value.PrevAchievement.ElementAt(i);
                var iconAnim = _iconAnimators[i];
                var textAnim = _textAnimators[i];
                // The indexer requires every PrevAchievement key to also exist in NowAchievement.
                var now = value.NowAchievement[prev.Key];

                // Unchanged and true fires "Pre" at once; unchanged and false fires nothing; any
                // change, such as false to true, is queued for the "New" animation.
                if (prev.Value == now)
                {
                    if (now)
                    {
                        iconAnim.SetTrigger("Pre");
                        textAnim.SetTrigger("Pre");
                    }
                }
                else
                {
                    _newIconAnimators.Add(iconAnim);
                    _newTextAnimators.Add(textAnim);
                }
            }

            yield return TaskHelper.Delay(0.5f, this);

            yield return PlayAnimationIterator().StartCoroutine();
        }

        private IEnumerator PlayAnimationIterator()
        {
            for (var i = 0; i < _newIconAnimators.Count(); i++)
            {
                _newIconAnimators[i].SetTrigger("New");
                _newTextAnimators[i].SetTrigger("New");

                // Each queued pair takes 0.1 s before the sound and 0.5 s after it; with two new
                // achievements the loop runs 1.2 s, then the final 2 s follows.
                yield return TaskHelper.Delay(0.1f, this);

                this.Play(ResourceModel.SoundEffects.EffectGoodness2);

                yield return TaskHelper.Delay(0.5f, this);
            }

            yield return TaskHelper.Delay(2f, this);
        }
	}

	public class AchievementAnimationDialogModel : BindableBase
	{
		/// <summary>
		/// Keyed by achievement type, with true meaning achieved; PrevAchievement sets the slot
		/// count and order.
		/// </summary>
		public Dictionary<DungeonAchievementType, bool> PrevAchievement;
		public Dictionary<DungeonAchievementType, bool> NowAchievement;

		public AchievementAnimationDialogModel(Dictionary<DungeonAchievementType, bool> prevAchievement, Dictionary<DungeonAchievementType, bool> nowAchievement)
		{
			this.PrevAchievement = prevAchievement;
			this.NowAchievement = nowAchievement;
		}
	}
}
