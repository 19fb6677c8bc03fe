/*
 * A standalone record that pairs a Count threshold with a gift master id. It is registered as a
 * complex type with no discriminator, so it appears as an element of other records, such as the
 * reward arrays of GameSettingMasterGallery, and not as a member of a merged hierarchy. Fields 0
 * and 1 are reached by index through the accessor methods. GiftMaster turns the gift id into a
 * master through the repository that SetRepository stores.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The gift earned when a gallery count reaches Count.
    /// </summary>
    public class GalleryReward : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until SetRepository runs; the MasterRepository property over it is private, so only
        /// GiftMaster reads it.
        /// </summary>
        protected MasterRepository _masters;

        public int Count { get; set; }

        public int GiftMasterId { get; set; }

        public GalleryReward(int count = default(int), int giftMasterId = default(int))
        {
            this.Count = count;
            this.GiftMasterId = giftMasterId;
        }

        static GalleryReward()
        {
            // ComplexTypeInfo takes no discriminator value, unlike the merged child types in this
            // namespace.
            TypeRepository.Register(
                typeof(GalleryReward),
                new ComplexTypeInfo(
                    typeof(GalleryReward),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "count", 0, true),
                        new RecordFieldInfo(typeof(int), "gift_master_id", 1, true),
                    },
                    585411617,
                    () => new GalleryReward(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Count;
                case 1: return this.GiftMasterId;
                // Indices other than 0 and 1 give null, and GetNumber gives default(Number).
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Count;
                case 1: return (Number)this.GiftMasterId;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // The cast unboxes, so a boxed long throws InvalidCastException and null throws
                // NullReferenceException; other indices change nothing.
                case 0: this.Count = (int)value; break;
                case 1: this.GiftMasterId = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Count = (int)value; break;
                case 1: this.GiftMasterId = (int)value; break;
            }
        }

        private MasterRepository MasterRepository => this._masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
        }

        public GiftMaster GiftMaster
        {
            // Nothing is cached, so each read repeats the lookup; a factory-made reward passes
            // GiftMasterId 0 until Set or SetNumber fills it.
            get { return this.MasterRepository.GetGift(this.GiftMasterId); }
        }
    }
}
