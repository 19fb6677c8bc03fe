/*
 * Pairs a file name prefix with a DungeonReplayData and gives generic record code index access to
 * both. The static constructor registers file_name_prefix at 0 and dungeon_replay_data at 1. Get
 * and Set handle both fields. The Number accessors return default(Number) and ignore writes,
 * because neither field is numeric. SetRepository keeps the MasterRepository in _masters and
 * passes it on to the replay data when that is present.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public partial class BackupReplayData : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>
    {
        public string FileNamePrefix { get; set; }
        public DungeonReplayData DungeonReplayData { get; set; }

        public BackupReplayData(string fileNamePrefix = default(string),DungeonReplayData dungeonReplayData = default(DungeonReplayData)){
            FileNamePrefix = fileNamePrefix;
            DungeonReplayData = dungeonReplayData;
        }
        static BackupReplayData()
        {
            
            TypeRepository.Register(typeof(BackupReplayData), new ComplexTypeInfo(typeof(BackupReplayData), new RecordFieldInfo[] {new RecordFieldInfo(typeof(string), "file_name_prefix", 0),
            new RecordFieldInfo(typeof(DungeonReplayData), "dungeon_replay_data", 1),
            }, 1986176813, () => new BackupReplayData(), null)); 
        }

        /// <summary>
        /// Any index other than 0 or 1 returns null. That result looks the same as a null prefix or
        /// null replay data.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                
            case 0://FileNamePrefix
            return FileNamePrefix;
            
            case 1://DungeonReplayData
            return DungeonReplayData;
            
            }
            return null;
        }
    
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                
            case 0://FileNamePrefix
            return default(Number);
            
            case 1://DungeonReplayData
            return default(Number);
            
            }
            return default(Number);
        }
    
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                
            case 0://FileNamePrefix
            FileNamePrefix = (string)value;
            break;
            
            case 1://DungeonReplayData
            DungeonReplayData = (DungeonReplayData)value;
            break;
            
            }
        }
    
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                
            case 0://FileNamePrefix
            break;
            
            case 1://DungeonReplayData
            break;
            
            }
        }
            
        /// <summary>
        /// If DungeonReplayData is still null here, this method never gives it the repository.
        /// Replay data assigned afterwards needs another call.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository) {
            _masters = repository;
            if (DungeonReplayData != null) DungeonReplayData.SetRepository(repository);
        }
    }
}
