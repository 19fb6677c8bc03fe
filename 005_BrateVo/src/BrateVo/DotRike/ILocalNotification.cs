/*
 * Declares local notification scheduling and badge clearing. Cancel takes only a fire date, so
 * that date identifies the notification.
 */
using System;

namespace BrateVo.DotRike
{
    public interface ILocalNotification
    {
        void Cancel(DateTimeOffset fireDate);
        void Schedule(DateTimeOffset fireDate, string message);
        void BadgeClear();
    }
}
