/*
 * Holds one product record (id, name, price, product type, per-platform ids and a memo) and
 * exposes it to a reflection and serialization layer by field index. The static constructor
 * registers the field schema and a factory for empty instances with TypeRepository. The explicit
 * accessors then read and write the same indices 0–5, with a numeric path only for id and product
 * type. The eight master back-references have internal setters and are not among the registered
 * fields.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// 商品を扱うマスタデータのクラスです。
    /// </summary>
    public class ProductMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        /// <summary>
        /// Back-reference settable only inside the assembly; since it is absent from the registered
        /// field list, Get and Set by index never touch it, nor the seven references after it.
        /// </summary>
        public CharacterMaster CharacterMaster { get; internal set; }

        public DungeonMaster DungeonMaster { get; internal set; }

        public ExpeditionMaster ExpeditionMaster { get; internal set; }

        public GameSettingMasterStorehouse GameSettingMasterStorehouse { get; internal set; }

        public GameSettingMasterDungeon GameSettingMasterDungeon { get; internal set; }

        public GameSettingMasterHome GameSettingMasterHome { get; internal set; }

        public ExpeditionTicketMaster ExpeditionTicketMaster { get; internal set; }

        public ShopMaster ShopMaster { get; internal set; }

        public int Id { get; set; }

        public string Name { get; set; }

        public Price Price { get; set; }

        public ProductType ProductType { get; set; }

        public PlatformId[] ProductIds { get; set; }

        public string Memo { get; set; }

        /// <summary>
        /// Every parameter is optional so the registered factory can build an empty record to be
        /// filled by Set; productType defaults to Consumable.
        /// </summary>
        public ProductMaster(
            int id = default(int),
            string name = default(string),
            Price price = default(Price),
            ProductType productType = ProductType.Consumable,
            PlatformId[] productIds = default(PlatformId[]),
            string memo = default(string))
        {
            this.Id = id;
            this.Name = name;
            this.Price = price;
            this.ProductType = productType;
            this.ProductIds = productIds;
            this.Memo = memo;
        }

        static ProductMaster()
        {
            // Runs once per type load; each entry gives the CLR type, the record field name, the
            // index used by all four accessors, and a flag that is true exactly for id and
            // product_type, the two fields GetNumber and SetNumber handle.
            TypeRepository.Register(
                typeof(ProductMaster),
                new ComplexTypeInfo(
                    typeof(ProductMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(string), "name", 1, false),
                        new RecordFieldInfo(typeof(Price), "price", 2, false),
                        new RecordFieldInfo(typeof(ProductType), "product_type", 3, true),
                        new RecordFieldInfo(typeof(PlatformId[]), "product_ids", 4, false),
                        new RecordFieldInfo(typeof(string), "memo", 5, false),
                    },
                    1382448452,
                    () => new ProductMaster(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            // Indices follow the registered schema order; an unknown index returns null rather
            // than throwing.
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.Name;
                case 2: return this.Price;
                case 3: return this.ProductType;
                case 4: return this.ProductIds;
                case 5: return this.Memo;
                default: return null;
            }
        }
        
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            // Only indices 0 and 3 have numeric forms, with the enum widened through int; any
            // other index yields a default Number.
            switch (index)
            {
                case 0: return (Number)this.Id;
                case 3: return (Number)(int)this.ProductType;
                default: return new Number();
            }
        }
        
        void IRecordAccessor.Set(int index, object value)
        {
            // Each cast expects the field's registered type, so a wrongly typed value throws
            // InvalidCastException; an unknown index is silently ignored.
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.Name = (string)value; break;
                case 2: this.Price = (Price)value; break;
                case 3: this.ProductType = (ProductType)value; break;
                case 4: this.ProductIds = (PlatformId[])value; break;
                case 5: this.Memo = (string)value; break;
            }
        }
        
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            // Reverses GetNumber: the enum is rebuilt through int, so a Number holding 2 becomes
            // (ProductType)2.
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 3: this.ProductType = (ProductType)(int)value; break;
            }
        }

        /// <summary>
        /// Converts the int Id into an Identity, letting the public int Id and this interface
        /// member coexist.
        /// </summary>
        Identity IIdentifiable.Id
        {
            get { return this.Id.ToIdentity(); }
        }
    }
}
