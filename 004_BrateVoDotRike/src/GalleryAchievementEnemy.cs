/*
 * Records, for one gallery entry, an enemy id with counts of kills and crystal drops, and adds
 * these as columns 1 to 3 after the inherited GalleryMasterId. The class lists IRecordAccessor and
 * IRecordNumberAccessor again, so its own explicit Get, Set, GetNumber and SetNumber replace the
 * base ones for these interfaces and must handle column 0 as well. SetRepository is inherited, and
 * EnemyMaster resolves EnemyMasterId through the shared repository.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// How often a monster was beaten and dropped its crystal.
    /// </summary>
    public class GalleryAchievementEnemy : GalleryAchievement, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Must equal the discriminator value passed in the registration below, which is
        /// EnemyCharacter cast to int.
        /// </summary>
        public override GalleryMasterType Discriminator => GalleryMasterType.EnemyCharacter;

        public int EnemyMasterId { get; set; }

        public int KilledCount { get; set; }

        public int CrystalDroppedCount { get; set; }

        public GalleryAchievementEnemy(int galleryMasterId = default(int), int enemyMasterId = default(int), int killedCount = default(int), int crystalDroppedCount = default(int))
            : base(0)
        {
            // The base constructor receives 0, and this line then stores the real argument, so for
            // a galleryMasterId of 12 the property ends as 12.
            this.GalleryMasterId = galleryMasterId;
            this.EnemyMasterId = enemyMasterId;
            this.KilledCount = killedCount;
            this.CrystalDroppedCount = crystalDroppedCount;
        }

        static GalleryAchievementEnemy()
        {
            // The field list repeats gallery_master_id at index 0, so the child layout includes
            // the base column in the same position.
            TypeRepository.Register(
                typeof(GalleryAchievementEnemy),
                new MergedChildTypeInfo(
                    typeof(GalleryAchievementEnemy),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "gallery_master_id", 0, true),
                        new RecordFieldInfo(typeof(int), "enemy_master_id", 1, true),
                        new RecordFieldInfo(typeof(int), "killed_count", 2, true),
                        new RecordFieldInfo(typeof(int), "crystal_dropped_count", 3, true),
                    },
                    2022822543,
                    () => new GalleryAchievementEnemy(),
                    (int)GalleryMasterType.EnemyCharacter,
                    null));
        }

        /// <summary>
        /// Unknown indexes give null, as they do in the base.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.GalleryMasterId;
                case 1: return this.EnemyMasterId;
                case 2: return this.KilledCount;
                case 3: return this.CrystalDroppedCount;
                default: return null;
            }
        }

        /// <summary>
        /// Every column is an int, so indexes 0 to 3 all have Number forms.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.GalleryMasterId;
                case 1: return (Number)this.EnemyMasterId;
                case 2: return (Number)this.KilledCount;
                case 3: return (Number)this.CrystalDroppedCount;
                default: return default(Number);
            }
        }

        /// <summary>
        /// The casts unbox, so each value must be a boxed int. Unknown indexes are ignored.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.GalleryMasterId = (int)value; break;
                case 1: this.EnemyMasterId = (int)value; break;
                case 2: this.KilledCount = (int)value; break;
                case 3: this.CrystalDroppedCount = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.GalleryMasterId = (int)value; break;
                case 1: this.EnemyMasterId = (int)value; break;
                case 2: this.KilledCount = (int)value; break;
                case 3: this.CrystalDroppedCount = (int)value; break;
            }
        }

        /// <summary>
        /// Requires SetRepository to have run first. Each read performs a new GetEnemy lookup.
        /// </summary>
        public EnemyMaster EnemyMaster
        {
            get { return this.MasterRepository.GetEnemy(this.EnemyMasterId); }
        }
    }
}
