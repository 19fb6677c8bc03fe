using System.ComponentModel;
using System.Linq;
using WelneLio.ComponentModel;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// Holds the index of the shown item and moves it only between unlocked entries, wrapping at
    /// both ends, as the enemy gallery detail does.
    /// </summary>
    public class ItemGalleryDetailDialogModel : DisposeOnDetachingBindableBase
    {
        static readonly PropertyChangedEventArgs ItemAchievementProperty = new PropertyChangedEventArgs(nameof(ItemAchievement));

        struct NotifyRecord
        {
            public GalleryAchievementItem ItemAchievement;
        }

        NotifyRecord _value;
        ItemGallerySelectionContentModel[] _contentModels;
        int _index;

        public GalleryAchievementItem ItemAchievement
        {
            get { return _value.ItemAchievement; }
            set { SetProperty(ref _value.ItemAchievement, value, ItemAchievementProperty); }
        }

        public bool PrevButtonEnable { get; private set; }
        public bool NextButtonEnable { get; private set; }

        /// <summary>
        /// The entry at index must be unlocked, and so at least one entry.
        /// </summary>
        public ItemGalleryDetailDialogModel(int index, ItemGallerySelectionContentModel[] contentModels)
        {
            _contentModels = contentModels;
            _index = index;
            NextButtonEnable = PrevButtonEnable = _contentModels.Count(x => x.IsUnlocked) > 1;
            AddIndex(0);
        }

        /// <summary>
        /// Steps by value and wraps until it reaches an unlocked entry; with 5 entries, index 4
        /// and +1 goes to 0.
        /// </summary>
        public void AddIndex(int value)
        {
            for (; ; )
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

            ItemAchievement = _contentModels[_index].ItemAchievement;
        }
    }
}
