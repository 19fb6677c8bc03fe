/*
 * Bundles a SyncResult, a Ranking and an array of BackupReplayData into one record, and passes a
 * MasterRepository down through them. The static constructor registers the three fields at indexes
 * 0 to 2, and Get and Set move them as objects. None of the fields is numeric, so GetNumber
 * returns default(Number) for every index and SetNumber does nothing. Once the fields are filled,
 * SetRepository stores the repository in _masters and hands it to each child that is not null.
 */
using GeneratedCommon;
using GeneratedCommon.Dependency;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using GeneratedCommon.Repository;
namespace BrateVo.DotRike
{
    public partial class Backup : IRecordAccessor, IRecordNumberAccessor, IDependent<MasterRepository>, ISyncResultResponse<SyncResult>
    {
        public SyncResult SyncResult { get; set; }
        public Ranking Ranking { get; set; }
        public BackupReplayData[] ReplayData { get; set; }

        public Backup(SyncResult syncResult = default(SyncResult),Ranking ranking = default(Ranking),BackupReplayData[] replayData = default(BackupReplayData[])){
            this.SyncResult = syncResult;
            this.Ranking = ranking;
            ReplayData = replayData;
        }
        static Backup()
        {
            
            TypeRepository.Register(typeof(Backup), new ComplexTypeInfo(typeof(Backup), new RecordFieldInfo[] {new RecordFieldInfo(typeof(SyncResult), "sync_result", 0),
            new RecordFieldInfo(typeof(Ranking), "ranking", 1),
            new RecordFieldInfo(typeof(BackupReplayData[]), "replay_data", 2),
            }, 967353422, () => new Backup(), null)); 
        }

        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                
            case 0://SyncResult
            return SyncResult;
            
            case 1://Ranking
            return Ranking;
            
            case 2://ReplayData
            return ReplayData;
            
            }
            return null;
        }
    
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                
            case 0://SyncResult
            return default(Number);
            
            case 1://Ranking
            return default(Number);
            
            case 2://ReplayData
            return default(Number);
            
            }
            return default(Number);
        }
    
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                
            case 0://SyncResult
            SyncResult = (SyncResult)value;
            break;
            
            case 1://Ranking
            Ranking = (Ranking)value;
            break;
            
            case 2://ReplayData
            ReplayData = (BackupReplayData[])value;
            break;
            
            }
        }
    
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                
            case 0://SyncResult
            break;
            
            case 1://Ranking
            break;
            
            case 2://ReplayData
            break;
            
            }
        }
            
        /// <summary>
        /// Only the children present at the moment of this call receive the repository. A child
        /// assigned later through Set or a property is not given one by this method, so the call
        /// belongs after all fields are populated.
        /// </summary>
        void IDependent<MasterRepository>.SetRepository(MasterRepository repository) {
            _masters = repository;
            if (SyncResult != null) SyncResult.SetRepository(repository);
            if (Ranking != null) Ranking.SetRepository(repository);
            // The repository is handed to the array as a whole. A null array is skipped, as are a
            // null SyncResult and a null Ranking.
            if (ReplayData != null) ReplayData.SetRepository(repository);
        }
    }
}
