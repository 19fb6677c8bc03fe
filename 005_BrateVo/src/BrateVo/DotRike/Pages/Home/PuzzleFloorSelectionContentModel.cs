/*
 * Holds one entry of the floor selection list. The floor number is fixed at construction, and the
 * lock flag raises a change notification through SetProperty when it is set.
 */
using System.ComponentModel;
using WelneLio.ComponentModel;

namespace BrateVo.DotRike.Pages.Home
{
    public class PuzzleFloorSelectionContentModel : DisposeOnDetachingBindableBase
    {
        private static readonly PropertyChangedEventArgs IsLockedProperty = new PropertyChangedEventArgs("IsLocked");
        
        /// <summary>
        /// The lock flag is kept in a struct field so that SetProperty can receive it by ref.
        /// </summary>
        private NotifyRecord _value;

        public PuzzleFloorSelectionContentModel(int floorNumber, bool isLocked)
        {
            FloorNumber = floorNumber;
            IsLocked = isLocked;
        }

        public bool IsLocked
        {
            get { return _value.IsLocked; }
            set { SetProperty(ref _value.IsLocked, value, IsLockedProperty); }
        }

        public int FloorNumber { get; private set; }

        private struct NotifyRecord
        {
            public bool IsLocked;
        }
    }
}
