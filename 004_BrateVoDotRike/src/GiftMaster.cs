/*
 * Describes a gift record: an int id, a name, an array of reward items, the guide info and a memo.
 * These are reachable as properties and by field indexes 0 to 4 through the record accessors. Only
 * the id is numeric, so only index 0 goes through GetNumber and SetNumber. Through IIdentifiable
 * the id is exposed as an Identity, and SetRepository passes the repository down to the items and
 * the guide info.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// A gift: a bundle of reward items, and who hands it over.
    /// </summary>
    public class GiftMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        public int Id { get; set; }

        public string Name { get; set; }

        public RewardItem[] Items { get; set; }

        public GiftGuideInfo GiftGuideInfo { get; set; }

        public string Memo { get; set; }

        public GiftMaster(int id = default(int), string name = null, RewardItem[] items = null, GiftGuideInfo giftGuideInfo = null, string memo = null)
        {
            this.Id = id;
            this.Name = name;
            this.Items = items;
            this.GiftGuideInfo = giftGuideInfo;
            this.Memo = memo;
        }

        static GiftMaster()
        {
            // The fourth argument is true only for the int id, while the string, array and object
            // fields pass false.
            TypeRepository.Register(
                typeof(GiftMaster),
                new ComplexTypeInfo(
                    typeof(GiftMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(string), "name", 1, false),
                        new RecordFieldInfo(typeof(RewardItem[]), "items", 2, false),
                        new RecordFieldInfo(typeof(GiftGuideInfo), "gift_guide_info", 3, false),
                        new RecordFieldInfo(typeof(string), "memo", 4, false),
                    },
                    -403241593,
                    () => new GiftMaster(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.Name;
                case 2: return this.Items;
                case 3: return this.GiftGuideInfo;
                case 4: return this.Memo;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // A boxed value other than an int, such as a long, throws InvalidCastException. A
                // null value throws NullReferenceException when unboxed.
                case 0: this.Id = (int)value; break;
                case 1: this.Name = (string)value; break;
                case 2: this.Items = (RewardItem[])value; break;
                case 3: this.GiftGuideInfo = (GiftGuideInfo)value; break;
                case 4: this.Memo = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
            }
        }

        /// <summary>
        /// As an explicit implementation, code that holds the object as IIdentifiable gets the
        /// Identity made by ToIdentity, while code that holds a GiftMaster still sees the int Id.
        /// </summary>
        Identity IIdentifiable.Id => this.Id.ToIdentity();

        private MasterRepository MasterRepository => this._masters;

        /// <summary>
        /// Children are reached only if they are non-null when this runs, so Items or GiftGuideInfo
        /// assigned later keep no repository. The guide info in turn hands the repository on to its
        /// actor.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            if (this.Items != null) this.Items.SetRepository(repository);
            if (this.GiftGuideInfo != null) this.GiftGuideInfo.SetRepository(repository);
        }
    }
}
