/*
 * Holds one dungeon's ordered list of floor ids together with an Id and a Memo, and exposes these
 * fields by position for a generic record layer. The static constructor registers the three
 * columns with TypeRepository in the same order that the Get and Set switches use.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The floors of a dungeon (DungeonMaster.FloorId): FloorIds[n - 1] is the floor id of floor number n,
    /// the key of its FloorSettingMaster and of the FloorItem, FloorEnemy and FloorTrap masters.
    /// </summary>
    public class FloorMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        public int Id { get; set; }

        /// <summary>
        /// May be null, which is the constructor default. For FloorIds {10, 11, 12}, floor number 2
        /// reads FloorIds[1] and so uses floor id 11.
        /// </summary>
        public int[] FloorIds { get; set; }

        public string Memo { get; set; }

        public FloorMaster(int id = default(int), int[] floorIds = null, string memo = null)
        {
            this.Id = id;
            this.FloorIds = floorIds;
            this.Memo = memo;
        }

        static FloorMaster()
        {
            TypeRepository.Register(
                typeof(FloorMaster),
                new ComplexTypeInfo(
                    typeof(FloorMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(int[]), "floor_ids", 1, false),
                        new RecordFieldInfo(typeof(string), "memo", 2, false),
                    },
                    -1192064203,
                    () => new FloorMaster(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                // Returns the stored array itself, so changes made through the result also change
                // this record.
                case 1: return this.FloorIds;
                case 2: return this.Memo;
                default: return null;
            }
        }

        /// <summary>
        /// Only Id has a numeric form. FloorIds and Memo fall to default(Number).
        /// </summary>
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
                case 0: this.Id = (int)value; break;
                // Keeps the passed array as it is. A null value clears FloorIds, while a value
                // that is not an int array throws InvalidCastException.
                case 1: this.FloorIds = (int[])value; break;
                case 2: this.Memo = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
            }
        }

        Identity IIdentifiable.Id => this.Id.ToIdentity();
    }
}
