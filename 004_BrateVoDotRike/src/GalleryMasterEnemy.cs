/*
 * Gallery entry of the EnemyCharacter kind, the same value as Monsters: an Id, an Order and an
 * array of enemy master ids, reached by field index 0, 1 and 2. Its static constructor registers
 * that three-field layout with a factory and the discriminator. The accessor methods re-implement
 * the base ones and cover all three fields themselves. EnemyMaster turns the id array into enemy
 * masters through the repository stored on the base.
 */
using System.Collections.Generic;
using System.Linq;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// A monster of the monster gallery, with the enemy masters it stands for.
    /// </summary>
    public class GalleryMasterEnemy : GalleryMaster, IRecordAccessor, IRecordNumberAccessor
    {
        public override GalleryMasterType Discriminator => GalleryMasterType.EnemyCharacter;

        public int[] EnemyMasterIds { get; set; }

        /// <summary>
        /// The assignments below overwrite whatever base(0, 0) set, so the object ends up with the
        /// arguments. The array is stored by reference, not copied.
        /// </summary>
        public GalleryMasterEnemy(int id = default(int), int order = default(int), int[] enemyMasterIds = null)
            : base(0, 0)
        {
            this.Id = id;
            this.Order = order;
            this.EnemyMasterIds = enemyMasterIds;
        }

        static GalleryMasterEnemy()
        {
            TypeRepository.Register(
                typeof(GalleryMasterEnemy),
                new MergedChildTypeInfo(
                    typeof(GalleryMasterEnemy),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(int), "order", 1, true),
                        new RecordFieldInfo(typeof(int[]), "enemy_master_ids", 2, false),
                    },
                    -995350332,
                    () => new GalleryMasterEnemy(),
                    (int)GalleryMasterType.EnemyCharacter,
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.Order;
                case 2: return this.EnemyMasterIds;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                case 1: return (Number)this.Order;
                // Index 2 is an array and has no numeric form, so it falls through to
                // default(Number) here and is ignored by SetNumber.
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.Order = (int)value; break;
                // A null value stores null, and an object that is not an int[] throws
                // InvalidCastException.
                case 2: this.EnemyMasterIds = (int[])value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.Order = (int)value; break;
            }
        }

        public IEnumerable<EnemyMaster> EnemyMaster
        {
            // Select is deferred, so the lookups run each time the result is enumerated, in array
            // order and with duplicates repeated; a null EnemyMasterIds makes Select throw
            // ArgumentNullException on this read.
            get { return this.EnemyMasterIds.Select(x => this.MasterRepository.GetEnemy(x)); }
        }
    }
}
