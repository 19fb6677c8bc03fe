/*
 * Schedules and cancels Android local notifications by creating a Java-side object for each call.
 * Each notification is keyed by its fire date's ToUnixTime value cast to int, so a cancel has to
 * pass the same fire date that was used to schedule. Clearing the badge does nothing here.
 */
using System;
using UnityEngine;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Android implementation of local notifications.
    /// </summary>
    public class AndroidLocalNotification : ILocalNotification
    {
        public void BadgeClear()
        {
        }

        public void Cancel(DateTimeOffset fireDate)
        {
            using (var jo = new AndroidJavaObject("jp.bratevo.localnotification.LocalNotification"))
            {
                var unixTime = fireDate.ToUnixTime();
                // The unchecked cast keeps the low 32 bits of the time value, which gives the same
                // id that Schedule passes as its last argument for the same fire date.
                jo.Call("cancelNotification", unchecked((int)unixTime));
            }
        }

        public void Schedule(DateTimeOffset fireDate, string message)
        {
            using (var jo = new AndroidJavaObject("jp.bratevo.localnotification.LocalNotification"))
            {
                var unixTime = fireDate.ToUnixTime();
                jo.Call("sendNotification", Application.productName, message, unixTime, unchecked((int)unixTime));
            }
        }
    }
}
