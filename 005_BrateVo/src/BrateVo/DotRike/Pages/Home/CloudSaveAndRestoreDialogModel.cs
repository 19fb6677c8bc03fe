/*
 * Holds the fixed inputs for the cloud save and restore confirmation dialog. All values are set
 * once in the constructor and have private setters.
 */
namespace BrateVo.DotRike.Pages.Home
{
    using System;
    using GeneratedCommon.Data;
    using TaskNavigation.Navigatables.Dialogs;

    public class CloudSaveAndRestoreDialogModel : BindableBase
    {
        public CloudSaveAndRestoreDialogModel(bool isSaveToCloud, TimeSpan? cloudPlayTime, DateTimeOffset? cloudModifiedTime, TimeSpan localPlayTime)
        {
            this.IsSaveToCloud = isSaveToCloud;
            this.CloudPlayTime = cloudPlayTime;
            // The cloud timestamp is converted to local time, so an instant at 12:00 +00:00 reads
            // 21:00 in a +09:00 zone. A null timestamp becomes default(DateTime),
            // DateTime.MinValue, and is not kept as null.
            this.CloudModifiedTime = cloudModifiedTime != null ? cloudModifiedTime.Value.LocalDateTime : default;
            this.LocalPlayTime = localPlayTime;
        }

        public bool IsSaveToCloud { get; private set; }
        /// <summary>
        /// Cloud has no save data if value is null.
        /// </summary>
        public TimeSpan? CloudPlayTime { get; private set; }
        public DateTime CloudModifiedTime { get; private set; }
        public TimeSpan LocalPlayTime { get; private set; }
    }
}
