/*
 * Game-setting record of the DungeonShop kind, holding an Id and an array of DungeonShopMaster
 * records. The static constructor registers the two-field layout, a factory and the discriminator.
 * Index 1 is the array, so Get and Set handle it while the number accessors cover only index 0. It
 * re-implements SetRepository so the repository reaches the nested shop records as well as this
 * one.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// What the dungeon shop sells.
    /// </summary>
    public class GameSettingMasterDungeonShop : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public override GameSettingMasterType Discriminator => GameSettingMasterType.DungeonShop;

        public DungeonShopMaster[] DungeonShopMasters { get; set; }

        public GameSettingMasterDungeonShop(int id = default(int), DungeonShopMaster[] dungeonShopMasters = null)
            : base(0)
        {
            this.Id = id;
            // The array is stored by reference, so the caller and this record share the same array
            // and elements.
            this.DungeonShopMasters = dungeonShopMasters;
        }

        static GameSettingMasterDungeonShop()
        {
            TypeRepository.Register(
                typeof(GameSettingMasterDungeonShop),
                new MergedChildTypeInfo(
                    typeof(GameSettingMasterDungeonShop),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(DungeonShopMaster[]), "dungeon_shop_masters", 1, false),
                    },
                    32607867,
                    () => new GameSettingMasterDungeonShop(),
                    (int)GameSettingMasterType.DungeonShop,
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.DungeonShopMasters;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                // The array at index 1 has no numeric form, so it falls through to
                // default(Number).
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                // A null value stores null, and an object that is not a DungeonShopMaster[] throws
                // InvalidCastException.
                case 1: this.DungeonShopMasters = (DungeonShopMaster[])value; break;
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
        /// Because IDependent is listed again, this method replaces the base SetRepository and has
        /// to set _masters itself. The null check skips the hand-off when there is no array, and an
        /// array assigned after this call is never reached from here.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            if (this.DungeonShopMasters != null) this.DungeonShopMasters.SetRepository(repository);
        }
    }
}
