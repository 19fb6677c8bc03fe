using WelneLio.Settings;
using WelneLio.Inventories.ItemOwners;
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;
using BrateVo.Bcl.DateTimes;

namespace BrateVo.DotRike
{
    public partial class BackupReplayData
    {
        /// <summary>
        /// Filled in by SetRepository; until then it is null.
        /// </summary>
        protected MasterRepository _masters;

        /// <summary>
        /// Exposes the repository handed in through SetRepository.
        /// </summary>
        MasterRepository MasterRepository { get { return _masters; } }
}
}
