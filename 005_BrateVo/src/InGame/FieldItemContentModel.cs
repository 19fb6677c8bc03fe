using GeneratedCommon.Data;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// An item lying on the floor: the item, its cell and what its sprite shows (position,
    /// visibility, drawn in front while it flies). IsChecked marks an item the player has already
    /// dealt with on its cell (put down or landed there), so walking onto it does not pick it up.
    /// </summary>
    public class FieldItemContentModel : BindableBase
    {
        Loc _loc;
        Vector3 _position;
        bool _visible = true;
        bool _isChecked;
        bool _isFront;

        public FieldItemContentModel(DungeonItem item, Loc loc)
        {
            Item = item;
            Loc = loc;
        }

        public DungeonItem Item { get; private set; }

        /// <summary>
        /// Setting the cell puts the sprite on it.
        /// </summary>
        public Loc Loc
        {
            get { return _loc; }
            set
            {
                SetProperty(ref _loc, value);
                Position = value.ToPosition();
            }
        }

        public Vector3 Position
        {
            get { return _position; }
            set { SetProperty(ref _position, value); }
        }

        public bool Visible
        {
            get { return _visible; }
            set { SetProperty(ref _visible, value); }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set { SetProperty(ref _isChecked, value); }
        }

        public bool IsFront
        {
            get { return _isFront; }
            private set { SetProperty(ref _isFront, value); }
        }

        public void Curse()
        {
            Item.SetCurse();
            OnPropertyChanged(nameof(Item));
        }

        public void BringToFront()
        {
            IsFront = true;
        }

        public void ResetZOrder()
        {
            IsFront = false;
        }
    }
}
