/*
 * Displays one gallery reward row: a toggle showing whether it was achieved, the required count
 * through a format string, and the reward name. Values are read from the model when it is bound at
 * start or when the data context changes. There is no property-change subscription, so a row
 * updates only when it is given a new model.
 */
using System;

using WelneLio;
using WelneLio.UI;
using WelneLio.UI.Controls;

using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// プレイ記録RPGのギャラリー報酬について表すコンテンツです。
    /// </summary>
    [DataContextType(typeof(PlayRecordGalleryRewardContentModel))]
    internal class PlayRecordGalleryRewardContent : CommonView, IDataContextType
    {
        [SerializeField]
        private Toggle _achievementToggle;

        [SerializeField]
        private Text _achievementCountText;

        [SerializeField]
        private Text _achievementRewardText;

        Type IDataContextType.DataContextType
        {
            get { return typeof(PlayRecordGalleryRewardContentModel); }
        }

        /// <summary>
        /// このビューか保持する ModelView を取得します。
        /// </summary>
        public PlayRecordGalleryRewardContentModel ViewModel
        {
            get { return (PlayRecordGalleryRewardContentModel)DataContext; }
        }

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                // A null data context leaves the previous row contents unchanged.
                if (ViewModel == null) { return; }
                SetIsAchieved(ViewModel == null ? false : ViewModel.IsAchieved);
                SetRequiredCount(ViewModel == null ? 0 : ViewModel.RequiredCount);
                SetRewardName(ViewModel == null ? null : ViewModel.RewardName);
            });
            if (ViewModel != null)
            {
                SetIsAchieved(ViewModel == null ? false : ViewModel.IsAchieved);
                SetRequiredCount(ViewModel == null ? 0 : ViewModel.RequiredCount);
                SetRewardName(ViewModel == null ? null : ViewModel.RewardName);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            this.OnStart();
        }

        /// <summary>
        /// データの読み取り可否を指定します。
        /// </summary>
        /// <param name="value"></param>
        private void SetIsAchieved(bool value)
        {
            // isOn is set from the model only; this view subscribes to nothing on the toggle.
            _achievementToggle.isOn = value;
        }

        /// <summary>
        /// 必要なデータ数を指定します。
        /// </summary>
        /// <param name="value"></param>
        private void SetRequiredCount(int value)
        {
            // For a required count of 5, the text is AchievementCountFormat with 5 as argument 0.
            _achievementCountText.text = string.Format(TermDefinition.PlayRecordGalleryRewardContent.AchievementCountFormat, value);
        }

        /// <summary>
        /// データの名前を指定します。
        /// </summary>
        /// <param name="value"></param>
        private void SetRewardName(string value)
        {
            _achievementRewardText.text = value;
        }
    }
}
