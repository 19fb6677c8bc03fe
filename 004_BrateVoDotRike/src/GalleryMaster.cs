/*
 * Abstract base of gallery entries: it holds the Id and Order columns, exposes them by index
 * through the record accessors, and keeps the MasterRepository that subclasses use once
 * SetRepository has been called. The static constructor registers it as a merged base type whose
 * only listed child is GalleryMasterEnemy. Each child registers its own layout along with a
 * discriminator value. IIdentifiable sees Id converted to an Identity.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// An entry of the gallery; Discriminator tells which gallery it belongs to.
    /// </summary>
    public abstract class GalleryMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until SetRepository runs, so any subclass lookup through MasterRepository depends
        /// on that call coming first.
        /// </summary>
        protected MasterRepository _masters;

        public abstract GalleryMasterType Discriminator { get; }

        public int Id { get; set; }

        public int Order { get; set; }

        /// <summary>
        /// Subclasses call this with zeros and then assign the properties themselves.
        /// </summary>
        protected GalleryMaster(int id = default(int), int order = default(int))
        {
            this.Id = id;
            this.Order = order;
        }

        static GalleryMaster()
        {
            TypeRepository.Register(
                typeof(GalleryMaster),
                new MergedBaseTypeInfo(
                    typeof(GalleryMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(int), "order", 1, true),
                    },
                    -1968857337,
                    new[] { typeof(GalleryMasterEnemy) },
                    null));
        }

        /// <summary>
        /// A subclass that lists IRecordAccessor again, as GalleryMasterEnemy does, re-implements
        /// it, so this switch is reached only for instances whose runtime type does not.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.Order;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                case 1: return (Number)this.Order;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.Order = (int)value; break;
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

        /// <summary>
        /// The int Id is converted on every access, and the public Id stays a plain int for the
        /// accessors.
        /// </summary>
        Identity IIdentifiable.Id => this.Id.ToIdentity();

        protected MasterRepository MasterRepository => this._masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
        }
    }
}
