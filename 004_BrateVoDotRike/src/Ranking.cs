/*
 * Wraps an array of ranking items as a record that a generic serializer reads and writes by field
 * index. The static constructor registers the single "items" field at index 0, and Get and Set map
 * that index to Items. The number accessors hold no cases because nothing here is numeric. A
 * MasterRepository handed in through SetRepository is stored and passed on to the items.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    // Ranking
    public class Ranking : GeneratedCommon.Reflection.IRecordAccessor, GeneratedCommon.Reflection.IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Stays null until SetRepository runs.
        /// </summary>
        protected MasterRepository _masters;

        // items
        public RankingItem[] Items
        {
            get;
            set;
        }

        public Ranking(RankingItem[] items = null)
        {
            this.Items = items;
        }

        static Ranking()
        {
            // Runs once, before the type is first used, so Ranking is in the registry only after
            // something touches it. The registered factory yields an instance whose Items is null.
            TypeRepository.Register(typeof(Ranking), new ComplexTypeInfo(typeof(Ranking), new RecordFieldInfo[]
            {
                new RecordFieldInfo(typeof(RankingItem[]), "items", 0, false),
            }, 1460862241, () => new Ranking(null), null));
        }

        object GeneratedCommon.Reflection.IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Items;
                // An index other than 0 reads as null instead of throwing.
                default: return null;
            }
        }

        Number GeneratedCommon.Reflection.IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                default: return default(Number);
            }
        }

        void GeneratedCommon.Reflection.IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Items = (RankingItem[])value; break;
            }
        }

        void GeneratedCommon.Reflection.IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }

        private MasterRepository MasterRepository => _masters;
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
            // A null Items array is skipped, so a record read without items still accepts the
            // repository.
            if (this.Items != null) this.Items.SetRepository(repository);
        }

    }

}
