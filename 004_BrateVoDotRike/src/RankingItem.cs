/*
 * Describes one ranking entry: a dungeon master id and the adventure results listed under it,
 * exposed for index-based serialization. Field 0 is the numeric dungeon_master_id. It can be
 * reached through Get/Set as a boxed int and through GetNumber/SetNumber as a Number. Field 1 is
 * the results array, which only Get/Set can reach. SetRepository stores the MasterRepository and
 * forwards it to the results array.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public class RankingItem : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        public int DungeonMasterId
        {
            get;
            set;
        }

        public AdventureResult[] Items
        {
            get;
            set;
        }

        public RankingItem(int dungeonMasterId = default(int), AdventureResult[] items = null)
        {
            this.DungeonMasterId = dungeonMasterId;
            this.Items = items;
        }

        static RankingItem()
        {
            // The boolean in each field entry is true only for dungeon_master_id, the one index
            // that GetNumber and SetNumber handle.
            TypeRepository.Register(typeof(RankingItem), new ComplexTypeInfo(typeof(RankingItem), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(int), "dungeon_master_id", 0, true),
                new RecordFieldInfo(typeof(AdventureResult[]), "items", 1, false),
            }, -124161485, () => new RankingItem(0, null), null));
        }

        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.DungeonMasterId;
                case 1: return this.Items;
                // Indices other than 0 and 1 read as null rather than throwing.
                default: return null;
            }
        }

        Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.DungeonMasterId;
                default: return default(Number);
            }
        }

        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Unboxing needs a boxed int; a null here throws.
                case 0: this.DungeonMasterId = (int)value; break;
                case 1: this.Items = (AdventureResult[])value; break;
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.DungeonMasterId = (int)value; break;
            }
        }

        private MasterRepository MasterRepository => _masters;
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            // Items may be null, in which case only this entry keeps the repository.
            if (this.Items != null) this.Items.SetRepository(repository);
        }

    }

}
