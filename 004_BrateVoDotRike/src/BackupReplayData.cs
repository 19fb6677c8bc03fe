/*
 * Keeps the MasterRepository passed to SetRepository and exposes it privately; it stays null until
 * that call.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    public partial class BackupReplayData
    {
        protected MasterRepository _masters;

        MasterRepository MasterRepository { get { return _masters; } }
}
}
