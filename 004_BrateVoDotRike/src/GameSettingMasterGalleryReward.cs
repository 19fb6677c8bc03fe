/*
 * Lets an index-based serializer create, read and fill the gallery-reward kind of game setting
 * record. The static constructor registers the type once, before its first use. It registers a
 * field table with id at index 0 and rewards at index 1, a factory for blank instances, and the
 * discriminator value 11. The accessors below must keep those same indexes. Only id has a numeric
 * form, and SetRepository passes the repository on to the reward array.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The gallery rewards listed in the play record.
    /// </summary>
    public class GameSettingMasterGalleryReward : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        /// <summary>
        /// Must equal the value cast to int in the registration below (11), or the override and the
        /// registered type info would name different record kinds.
        /// </summary>
        public override GameSettingMasterType Discriminator => GameSettingMasterType.GalleryReward;

        public GalleryReward[] Rewards { get; set; }

        /// <summary>
        /// The registered factory calls this with no arguments, which gives Id 0 and null Rewards.
        /// </summary>
        public GameSettingMasterGalleryReward(int id = default(int), GalleryReward[] rewards = null)
            : base(0)
        {
            this.Id = id;
            this.Rewards = rewards;
        }

        static GameSettingMasterGalleryReward()
        {
            TypeRepository.Register(
                typeof(GameSettingMasterGalleryReward),
                new MergedChildTypeInfo(
                    typeof(GameSettingMasterGalleryReward),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(GalleryReward[]), "rewards", 1, false),
                    },
                    -994213052,
                    () => new GameSettingMasterGalleryReward(),
                    (int)GameSettingMasterType.GalleryReward,
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.Rewards;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                default: return default(Number);
            }
        }

        /// <summary>
        /// A value of the wrong type makes the cast throw InvalidCastException, and indexes other
        /// than 0 and 1 leave the record unchanged.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.Rewards = (GalleryReward[])value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
            }
        }

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            // This is skipped when Rewards is null, so the reward elements get the repository only
            // if the array was assigned before this call.
            if (this.Rewards != null) this.Rewards.SetRepository(repository);
        }
    }
}
