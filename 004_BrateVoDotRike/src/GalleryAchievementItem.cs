/*
 * Describes one gallery achievement of the item kind: a pair of ids, the gallery entry and the
 * item, read and written by field index through the explicit accessor methods. The static
 * constructor registers the field layout, a factory and the Item discriminator with
 * TypeRepository. The accessor switches use the same indices, 0 for GalleryMasterId and 1 for
 * ItemMasterId. ItemMaster turns the item id into a master through the repository.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// An item found for the item gallery.
    /// </summary>
    public class GalleryAchievementItem : GalleryAchievement, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Item has the value 2, the same value as Items, and the static constructor passes it as
        /// an int to the type info.
        /// </summary>
        public override GalleryMasterType Discriminator => GalleryMasterType.Item;

        public int ItemMasterId { get; set; }

        /// <summary>
        /// GalleryMasterId is assigned after base(0) has run, so it holds the argument whatever the
        /// base constructor stored.
        /// </summary>
        public GalleryAchievementItem(int galleryMasterId = default(int), int itemMasterId = default(int))
            : base(0)
        {
            this.GalleryMasterId = galleryMasterId;
            this.ItemMasterId = itemMasterId;
        }

        /// <summary>
        /// A static constructor runs once, before the first instance is made or a static member is
        /// used, so this registration happens only after something touches the type.
        /// </summary>
        static GalleryAchievementItem()
        {
            TypeRepository.Register(
                typeof(GalleryAchievementItem),
                new MergedChildTypeInfo(
                    typeof(GalleryAchievementItem),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "gallery_master_id", 0, true),
                        new RecordFieldInfo(typeof(int), "item_master_id", 1, true),
                    },
                    4114017,
                    () => new GalleryAchievementItem(),
                    (int)GalleryMasterType.Item,
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.GalleryMasterId;
                case 1: return this.ItemMasterId;
                // An unknown index returns null instead of throwing.
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.GalleryMasterId;
                case 1: return (Number)this.ItemMasterId;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // The cast unboxes, so a boxed long throws InvalidCastException and null throws
                // NullReferenceException; indices other than 0 and 1 are ignored.
                case 0: this.GalleryMasterId = (int)value; break;
                case 1: this.ItemMasterId = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.GalleryMasterId = (int)value; break;
                case 1: this.ItemMasterId = (int)value; break;
            }
        }

        public ItemMaster ItemMaster
        {
            // Nothing is cached, so each read does a fresh repository lookup.
            get { return this.MasterRepository.GetItem(this.ItemMasterId); }
        }
    }
}
