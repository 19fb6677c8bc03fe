/*
 * Game-setting record of the Drama kind that carries no field beyond the inherited Id. Its static
 * constructor registers a one-field layout, a factory and the Drama discriminator. Its accessor
 * methods re-implement the base ones for index 0 only, so any other index reads null or
 * default(Number), and writes to it are ignored.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Settings of drama playback.
    /// </summary>
    public class GameSettingMasterDrama : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor
    {
        public override GameSettingMasterType Discriminator => GameSettingMasterType.Drama;

        /// <summary>
        /// Id is set again after base(0), so the record keeps the argument.
        /// </summary>
        public GameSettingMasterDrama(int id = default(int))
            : base(0)
        {
            this.Id = id;
        }

        static GameSettingMasterDrama()
        {
            TypeRepository.Register(
                typeof(GameSettingMasterDrama),
                new MergedChildTypeInfo(
                    typeof(GameSettingMasterDrama),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                    },
                    1613536931,
                    () => new GameSettingMasterDrama(),
                    (int)GameSettingMasterType.Drama,
                    null));
        }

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
                // The cast unboxes, so anything other than a boxed int throws.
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
    }
}
