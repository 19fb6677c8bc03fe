/*
 * Describes a ticket-shop item that sells expeditions: its own id, the product record it stands
 * for and its sales text. The static constructor registers its three fields with TypeRepository,
 * and the accessors map indices 0 to 2 to them. The Number accessors cover only the two int ids.
 * Its identity is Id. Once SetRepository has given it the MasterRepository, ProductMaster resolves
 * ProductMasterId to the product record.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// An expedition ticket product of the ticket shop.
    /// </summary>
    public class ExpeditionTicketMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        /// <summary>
        /// Null until SetRepository is called; ProductMaster needs it.
        /// </summary>
        protected MasterRepository _masters;

        public int Id { get; set; }

        public int ProductMasterId { get; set; }

        public string SalesCopy { get; set; }

        public ExpeditionTicketMaster(int id = default(int), int productMasterId = default(int), string salesCopy = null)
        {
            this.Id = id;
            this.ProductMasterId = productMasterId;
            this.SalesCopy = salesCopy;
        }

        static ExpeditionTicketMaster()
        {
            TypeRepository.Register(
                typeof(ExpeditionTicketMaster),
                new ComplexTypeInfo(
                    typeof(ExpeditionTicketMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(int), "product_master_id", 1, true),
                        new RecordFieldInfo(typeof(string), "sales_copy", 2, false),
                    },
                    913899113,
                    () => new ExpeditionTicketMaster(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.ProductMasterId;
                case 2: return this.SalesCopy;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                case 1: return (Number)this.ProductMasterId;
                // SalesCopy at index 2 is a string, so it falls to the default along with unknown
                // indices.
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.ProductMasterId = (int)value; break;
                // A null string is accepted and clears SalesCopy; a non-string throws.
                case 2: this.SalesCopy = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                // Index 2 is ignored here; it can be set only through IRecordAccessor.Set.
                case 1: this.ProductMasterId = (int)value; break;
            }
        }

        /// <summary>
        /// The identity comes from Id, not from ProductMasterId, so two tickets may point at the
        /// same product and still stay distinct.
        /// </summary>
        Identity IIdentifiable.Id => this.Id.ToIdentity();

        private MasterRepository MasterRepository => this._masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
        }

        public ProductMaster ProductMaster
        {
            // Resolves the product on every read with no caching; it throws NullReferenceException
            // if the repository was never set.
            get { return this.MasterRepository.GetProduct(this.ProductMasterId); }
        }
    }
}
