/*
 * An expedition unlock condition holding an expedition id and the number of times it must be
 * finished, stored as record indexes 0 and 1. It is registered as a merged child of
 * UnlockCondition under the Expedition tag, which matches Discriminator. ExpeditionMaster resolves
 * the id through the repository kept by the base class, so SetRepository must be called before
 * that property is read.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Unlocked by finishing an expedition Count times.
    /// </summary>
    public class UnlockConditionExpedition : UnlockCondition, IRecordAccessor, IRecordNumberAccessor
    {
        public override UnlockConditionType Discriminator => UnlockConditionType.Expedition;

        public int ExpeditionMasterId { get; set; }

        public int Count { get; set; }

        /// <summary>
        /// With no arguments, which is how the registered factory calls it, the id and Count both
        /// start at 0.
        /// </summary>
        public UnlockConditionExpedition(int expeditionMasterId = default(int), int count = default(int))
            : base()
        {
            this.ExpeditionMasterId = expeditionMasterId;
            this.Count = count;
        }

        static UnlockConditionExpedition()
        {
            TypeRepository.Register(
                typeof(UnlockConditionExpedition),
                new MergedChildTypeInfo(
                    typeof(UnlockConditionExpedition),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "expedition_master_id", 0, true),
                        new RecordFieldInfo(typeof(int), "count", 1, true),
                    },
                    1444868625,
                    () => new UnlockConditionExpedition(),
                    (int)UnlockConditionType.Expedition,
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.ExpeditionMasterId;
                case 1: return this.Count;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.ExpeditionMasterId;
                case 1: return (Number)this.Count;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Writes to any index other than 0 or 1 are dropped; a value that isn't a boxed int throws
        /// InvalidCastException.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.ExpeditionMasterId = (int)value; break;
                case 1: this.Count = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.ExpeditionMasterId = (int)value; break;
                case 1: this.Count = (int)value; break;
            }
        }

        /// <summary>
        /// Not cached: every read asks the base's repository for ExpeditionMasterId again, and that
        /// repository is null until SetRepository is called.
        /// </summary>
        public ExpeditionMaster ExpeditionMaster
        {
            get { return this.MasterRepository.GetExpedition(this.ExpeditionMasterId); }
        }
    }
}
