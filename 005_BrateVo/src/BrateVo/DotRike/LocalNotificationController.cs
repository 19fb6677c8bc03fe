/*
 * Forwards notification calls to the Android implementation. It clears the badge at creation, on
 * pause or quit and on return from suspend, and it schedules or cancels the current expedition's
 * end notification whenever the push-notification option changes. Both directions key the
 * notification by the expedition's EndTime.
 */
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Pages;
using System;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Wraps the platform implementation of local notifications.
    /// </summary>
    public class LocalNotificationController : ILocalNotification
    {
        ILocalNotification _localNotification;
        OptionModel _model;


        public LocalNotificationController(OptionModel model, ExpeditionModel expeditionModel, ISuspend suspend)
        {
            _model = model;
            // The Android implementation is always created here, whatever the running platform.
            _localNotification = new AndroidLocalNotification();

            BadgeClear();

            // Badgeが有効な場合はサスペンド状態から復帰した際にクリアしたい
            suspend.PausedOrQuitted.Subscribe(_ =>
            {
                BadgeClear();
            });

            suspend.ReturnFromSuspend.Subscribe(_ =>
            {
                BadgeClear();
            });

            // LocalNotificationの登録OFFの場合はスケジュールしない
            // 登録ONで現在の遠征を登録する
            // 登録OFF時はスケジュールを外す
            _model.UsePushNotificationsChanged.Subscribe(usePushNotification =>
            {
                // Toggling the option with no expedition under way changes nothing, so no
                // notification exists to schedule or cancel.
                var currentExpedition = expeditionModel.CurrentExpedition.Item;
                if (currentExpedition == null) return;

                if (usePushNotification)
                {
                    Schedule(currentExpedition);
                }
                else
                {
                    Cancel(currentExpedition);
                }
            });
        }

        public void BadgeClear()
        {
            if (_localNotification == null) return;
            _localNotification.BadgeClear();
        }
    
        public void Cancel(CurrentExpedition currentExpedition)
        {
            // Uses the EndTime that Schedule used, so the Android side derives the same
            // notification id.
            Cancel(currentExpedition.EndTime);
        }

        public void Cancel(DateTimeOffset fireDate)
        {
            if (_localNotification == null) return;
            _localNotification.Cancel(fireDate);
        }

        public void Schedule(CurrentExpedition currentExpedition)
        {
            // The message is the finished-expedition format filled with the expedition's name.
            Schedule(currentExpedition.EndTime, string.Format(TermDefinition.HomePage.ExpeditionFinishedMessageFormat, currentExpedition.ExpeditionMaster.Name));
        }

        public void Schedule(DateTimeOffset fireDate, string message)
        {
            if (_localNotification == null) return;
            _localNotification.Schedule(fireDate, message);
        }
    }
}
