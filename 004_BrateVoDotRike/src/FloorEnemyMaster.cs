/*
 * Holds one row linking a floor id to an enemy id with a draw weight, and exposes its fields by
 * position so a generic record layer can read and write them. The static constructor registers the
 * column names and positions with TypeRepository, and those positions must match the case labels
 * in Get, Set, GetNumber and SetNumber. Once SetRepository has handed in a MasterRepository,
 * EnemyMaster resolves EnemyId through it on every read.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// An enemy that can appear on the floors of a floor id; enemies are drawn with weights Probability.
    /// </summary>
    public class FloorEnemyMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        /// <summary>
        /// Stays null until SetRepository is called, and EnemyMaster reads it without a check, so
        /// EnemyMaster throws NullReferenceException before then.
        /// </summary>
        protected MasterRepository _masters;

        public int Id { get; set; }

        public int FloorId { get; set; }

        public int EnemyId { get; set; }

        public int Probability { get; set; }

        public string Memo { get; set; }

        public FloorEnemyMaster(int id = default(int), int floorId = default(int), int enemyId = default(int), int probability = default(int), string memo = null)
        {
            this.Id = id;
            this.FloorId = floorId;
            this.EnemyId = enemyId;
            this.Probability = probability;
            this.Memo = memo;
        }

        /// <summary>
        /// Runs once, before the first instance is created or a static member is used. The
        /// registered factory calls the constructor with all defaults, which gives Id 0 and Memo
        /// null.
        /// </summary>
        static FloorEnemyMaster()
        {
            TypeRepository.Register(
                typeof(FloorEnemyMaster),
                new ComplexTypeInfo(
                    typeof(FloorEnemyMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(int), "floor_id", 1, true),
                        new RecordFieldInfo(typeof(int), "enemy_id", 2, true),
                        new RecordFieldInfo(typeof(int), "probability", 3, true),
                        new RecordFieldInfo(typeof(string), "memo", 4, false),
                    },
                    1552088185,
                    () => new FloorEnemyMaster(),
                    null));
        }

        /// <summary>
        /// Indexes 0 to 4 follow the registered column order. Any other index returns null instead
        /// of throwing.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.FloorId;
                case 2: return this.EnemyId;
                case 3: return this.Probability;
                case 4: return this.Memo;
                default: return null;
            }
        }

        /// <summary>
        /// Memo has no numeric form, so index 4 falls to default(Number), the same as an unknown
        /// index.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                case 1: return (Number)this.FloorId;
                case 2: return (Number)this.EnemyId;
                case 3: return (Number)this.Probability;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Each cast unboxes, so a value of another boxed type, such as a long for Id, throws
        /// InvalidCastException. Unknown indexes are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.FloorId = (int)value; break;
                case 2: this.EnemyId = (int)value; break;
                case 3: this.Probability = (int)value; break;
                case 4: this.Memo = (string)value; break;
            }
        }

        /// <summary>
        /// Handles only the four int columns, so index 4 leaves Memo unchanged.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.FloorId = (int)value; break;
                case 2: this.EnemyId = (int)value; break;
                case 3: this.Probability = (int)value; break;
            }
        }

        Identity IIdentifiable.Id => this.Id.ToIdentity();

        private MasterRepository MasterRepository => this._masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
        }

        /// <summary>
        /// The result is not cached: each read asks the repository again for EnemyId.
        /// </summary>
        public EnemyMaster EnemyMaster
        {
            get { return this.MasterRepository.GetEnemy(this.EnemyId); }
        }
    }
}
