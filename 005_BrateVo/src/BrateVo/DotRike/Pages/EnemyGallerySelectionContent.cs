/*
 * List cell for one monster of the gallery, showing its position number and, once the monster is
 * unlocked, its name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelneLio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.UI;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// One monster cell: its number and name, or only the number while it is locked.
    /// </summary>
    [DataContextType(typeof(EnemyGallerySelectionContentModel))]
    public class EnemyGallerySelectionContent : CommonButton, IDataContextType
    {
        [SerializeField] private Text _numberText;
        [SerializeField] private Text _nameText;

        Type IDataContextType.DataContextType => typeof(EnemyGallerySelectionContentModel);

        /// <summary>
        /// Hides the button's own ViewModel with the cell's model type.
        /// </summary>
        public new EnemyGallerySelectionContentModel ViewModel => (EnemyGallerySelectionContentModel)DataContext;

        private void OnStart()
        {
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null) return;
                SetBindingThis(ViewModel);
            });
            if (ViewModel != null) SetBindingThis(ViewModel);
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
        }

        private void SetBindingThis(EnemyGallerySelectionContentModel value)
        {
            // Index is zero-based, so the first cell is numbered 1.
            _numberText.text = (value.Index + 1).ToZeroPadding(3);
            // A locked monster shows placeholder marks instead of its name, which is read through
            // the achievement's linked enemy master.
            _nameText.text = value.IsUnlocked ? value.EnemyAchievement.EnemyMaster.Name : "？？？";
        }
    }
}
