/*
 * Abstract base of the game-setting records: it holds only the Id column, exposes it at index 0
 * through the record accessors, and stores the MasterRepository that subclasses use. The static
 * constructor registers it as a merged base type that lists eleven child types, from
 * GameSettingMasterDungeon to GameSettingMasterGalleryReward. Each child registers its own layout
 * and a GameSettingMasterType discriminator. Subclasses that hold nested records re-implement
 * SetRepository so the repository reaches those records too.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Base of the game-setting records; Discriminator tells which part of the game a record sets.
    /// </summary>
    public abstract class GameSettingMaster : IRecordAccessor, IRecordNumberAccessor, IIdentifiable, IDependent<MasterRepository>
    {
        /// <summary>
        /// Protected so that subclasses which re-implement SetRepository can set it directly,
        /// because their version replaces this one.
        /// </summary>
        protected MasterRepository _masters;

        public abstract GameSettingMasterType Discriminator { get; }

        public int Id { get; set; }

        protected GameSettingMaster(int id = default(int))
        {
            this.Id = id;
        }

        static GameSettingMaster()
        {
            TypeRepository.Register(
                typeof(GameSettingMaster),
                new MergedBaseTypeInfo(
                    typeof(GameSettingMaster),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                    },
                    1257216590,
                    new[] { typeof(GameSettingMasterDungeon), typeof(GameSettingMasterStorehouse), typeof(GameSettingMasterDrama), typeof(GameSettingMasterExpedition), typeof(GameSettingMasterHome), typeof(GameSettingMasterGifts), typeof(GameSettingMasterOptionMenu), typeof(GameSettingMasterDungeonShop), typeof(GameSettingMasterShop), typeof(GameSettingMasterGallery), typeof(GameSettingMasterGalleryReward) },
                    null));
        }

        /// <summary>
        /// A child that lists the accessor interfaces again, such as GameSettingMasterDrama,
        /// replaces this switch for its own instances.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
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

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
            }
        }

        /// <summary>
        /// The conversion runs on each access, and the public Id stays a plain int for the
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
