/*
 * Holds a target time in seconds and the id of a gift, registered with the record layer at indices
 * 0 and 1. Both fields are ints, so the object and Number accessors cover the same two indices.
 * The GiftMaster property resolves the id through the MasterRepository passed to SetRepository,
 * which must be called before that property is read.
 */
using BrateVo.Drama;
using BrateVo.Drama.Reflection;
using GeneratedCommon;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    [RecordType]
    public class TimeAttackInfo : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        public int TargetSeconds { get; set; }
        public int GiftMasterId { get; set; }

        public TimeAttackInfo(int targetSeconds = 0, int giftMasterId = 0)
        {
            TargetSeconds = targetSeconds;
            GiftMasterId = giftMasterId;
        }

        static TimeAttackInfo()
        {
            TypeRepository.Register(typeof(TimeAttackInfo), new ComplexTypeInfo(typeof(TimeAttackInfo), new[]
            {
                new RecordFieldInfo(typeof(int), "target_seconds", 0, true),
                new RecordFieldInfo(typeof(int), "gift_master_id", 1, true),
            }, -327376194, () => new TimeAttackInfo(), null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return TargetSeconds;
                case 1: return GiftMasterId;
            }
            // Any index other than 0 or 1 returns null.
            return null;
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)TargetSeconds;
                case 1: return (Number)GiftMasterId;
            }
            return default(Number);
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // Unboxing needs a boxed int; null throws NullReferenceException and other types,
                // such as a boxed long, throw InvalidCastException.
                case 0: TargetSeconds = (int)value; break;
                case 1: GiftMasterId = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: TargetSeconds = (int)value; break;
                case 1: GiftMasterId = (int)value; break;
            }
        }

        private MasterRepository MasterRepository => _masters;

        /// <summary>
        /// Only stores the repository; there are no nested objects to forward it to.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            _masters = repository;
        }

        /// <summary>
        /// Looks up the gift by GiftMasterId each time it is read, with nothing cached, so a
        /// changed id takes effect at once. Before SetRepository runs, _masters is null.
        /// </summary>
        public GiftMaster GiftMaster => MasterRepository.GetGift(GiftMasterId);
    }
}
