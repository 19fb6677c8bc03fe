using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The saved state of a dungeon run that was interrupted: the player, the enemies and the tips on the floor.
    /// </summary>
    public class DungeonInterruptionData : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        protected MasterRepository _masters;

        public PlayerInterruptionData Player { get; set; }

        public EnemyInterruptionData[] Enemies { get; set; }

        public TipsInterruptionData[] Tips { get; set; }

        public DungeonInterruptionData(PlayerInterruptionData player = null, EnemyInterruptionData[] enemies = null, TipsInterruptionData[] tips = null)
        {
            this.Player = player;
            this.Enemies = enemies;
            this.Tips = tips;
        }

        static DungeonInterruptionData()
        {
            TypeRepository.Register(
                typeof(DungeonInterruptionData),
                new ComplexTypeInfo(
                    typeof(DungeonInterruptionData),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(PlayerInterruptionData), "player", 0, false),
                        new RecordFieldInfo(typeof(EnemyInterruptionData[]), "enemies", 1, false),
                        new RecordFieldInfo(typeof(TipsInterruptionData[]), "tips", 2, false),
                    },
                    -1810055416,
                    () => new DungeonInterruptionData(),
                    null));
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Player;
                case 1: return this.Enemies;
                case 2: return this.Tips;
                default: return null;
            }
        }

        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                default: return default(Number);
            }
        }

        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Player = (PlayerInterruptionData)value; break;
                case 1: this.Enemies = (EnemyInterruptionData[])value; break;
                case 2: this.Tips = (TipsInterruptionData[])value; break;
            }
        }

        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
            }
        }

        private MasterRepository MasterRepository => this._masters;

        void IDependent<MasterRepository>.SetRepository(MasterRepository repository)
        {
            this._masters = repository;
            if (this.Player != null) this.Player.SetRepository(repository);
            if (this.Enemies != null) this.Enemies.SetRepository(repository);
        }
    }
}
