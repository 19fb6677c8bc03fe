/*
 * Links an achievement type to a gift id, and resolves that id to a GiftMaster through the master
 * repository. The achievement is an enum stored at index 0 and the gift id an int at index 1; the
 * number accessors convert the enum by way of int. SetRepository must run before GiftMaster is
 * read.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The gift a dungeon gives for an achievement.
    /// </summary>
    public class DungeonReward : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        public DungeonAchievementType AchievementType { get; set; }

        public int GiftMasterId { get; set; }

        /// <summary>
        /// The default achievement is 0, which is not a named DungeonAchievementType member, since
        /// the enum starts at Clear = 1.
        /// </summary>
        public DungeonReward(DungeonAchievementType achievementType = default(DungeonAchievementType), int giftMasterId = default(int))
        {
            this.AchievementType = achievementType;
            this.GiftMasterId = giftMasterId;
        }

        static DungeonReward()
        {
            TypeRepository.Register(
                typeof(DungeonReward),
                new ComplexTypeInfo(
                    typeof(DungeonReward),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(DungeonAchievementType), "achievement_type", 0, true),
                        new RecordFieldInfo(typeof(int), "gift_master_id", 1, true),
                    },
                    -1111675878,
                    () => new DungeonReward(),
                    null));
        }

        /// <summary>
        /// Returns the enum boxed as DungeonAchievementType rather than as an int.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.AchievementType;
                case 1: return this.GiftMasterId;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                // Cast to int first, so Clear becomes 1 and TargetTimeClear becomes 4.
                case 0: return (Number)(int)this.AchievementType;
                case 1: return (Number)this.GiftMasterId;
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                // value must be a boxed DungeonAchievementType; an unknown index is ignored.
                case 0: this.AchievementType = (DungeonAchievementType)value; break;
                case 1: this.GiftMasterId = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                // Any int is accepted, because the enum cast does not check membership: 9 becomes
                // an unnamed DungeonAchievementType with value 9.
                case 0: this.AchievementType = (DungeonAchievementType)(int)value; break;
                case 1: this.GiftMasterId = (int)value; break;
            }
        }

        private MasterRepository MasterRepository => this._masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
        }

        /// <summary>
        /// Looks the gift up on every read. With no repository set, _masters is null and the call
        /// throws NullReferenceException.
        /// </summary>
        public GiftMaster GiftMaster
        {
            get { return this.MasterRepository.GetGift(this.GiftMasterId); }
        }
    }
}
