/*
 * Holds one hand-made dungeon floor as raw text: the map grid, the placements of enemies, items,
 * traps and tips, and a memo. The static constructor registers the seven fields with
 * TypeRepository at indices 0 to 6, and the accessors read and write them by those indices. Only
 * Id has a Number form. The class keeps the strings as given and checks none of the formats the
 * summary describes; its identity is Id.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// A hand-made floor. MapData holds the rows of the map separated by line breaks ('#' wall, '.' floor,
    /// '~' water, '>' stairs, '@' where the player starts); the other fields list what stands on it as
    /// "id,x,y" entries separated by ';' (x counts columns and y rows from the top left, from 0).
    /// </summary>
    public class FixedFloorMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable
    {
        public int Id { get; set; }

        /// <summary>
        /// For example, the map "###\n#@&gt;\n###" has three rows: the player starts at column 1,
        /// row 1, with the stairs to its right.
        /// </summary>
        public string MapData { get; set; }

        /// <summary>
        /// For example, "5,3,2;7,0,0" places id 5 at column 3, row 2, and id 7 at the top left
        /// corner; ItemData, TrapData and TipsData use the same form.
        /// </summary>
        public string EnemyData { get; set; }

        public string ItemData { get; set; }

        public string TrapData { get; set; }

        public string TipsData { get; set; }

        public string Memo { get; set; }

        public FixedFloorMaster(int id = default(int), string mapData = null, string enemyData = null, string itemData = null, string trapData = null, string tipsData = null, string memo = null)
        {
            this.Id = id;
            this.MapData = mapData;
            this.EnemyData = enemyData;
            this.ItemData = itemData;
            this.TrapData = trapData;
            this.TipsData = tipsData;
            this.Memo = memo;
        }

        static FixedFloorMaster()
        {
            TypeRepository.Register(
                typeof(FixedFloorMaster),
                new ComplexTypeInfo(
                    typeof(FixedFloorMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(string), "map_data", 1, false),
                        new RecordFieldInfo(typeof(string), "enemy_data", 2, false),
                        new RecordFieldInfo(typeof(string), "item_data", 3, false),
                        new RecordFieldInfo(typeof(string), "trap_data", 4, false),
                        new RecordFieldInfo(typeof(string), "tips_data", 5, false),
                        new RecordFieldInfo(typeof(string), "memo", 6, false),
                    },
                    -1234656093,
                    () => new FixedFloorMaster(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.MapData;
                case 2: return this.EnemyData;
                case 3: return this.ItemData;
                case 4: return this.TrapData;
                case 5: return this.TipsData;
                case 6: return this.Memo;
                default: return null;
            }
        }

        /// <summary>
        /// Six of the seven fields are strings with no numeric form, so only index 0 returns a
        /// value here.
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                default: return default(Number);
            }
        }

        /// <summary>
        /// The strings are stored as given; nothing here parses or checks them.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.MapData = (string)value; break;
                case 2: this.EnemyData = (string)value; break;
                case 3: this.ItemData = (string)value; break;
                case 4: this.TrapData = (string)value; break;
                case 5: this.TipsData = (string)value; break;
                case 6: this.Memo = (string)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                // Indices 1 to 6 are ignored, since the strings can be set only through
                // IRecordAccessor.Set.
                case 0: this.Id = (int)value; break;
            }
        }

        /// <summary>
        /// Derived from Id, so changing Id changes which record this is.
        /// </summary>
        Identity IIdentifiable.Id => this.Id.ToIdentity();
    }
}
