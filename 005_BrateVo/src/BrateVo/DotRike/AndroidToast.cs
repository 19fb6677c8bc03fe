/*
 * Shows a short Android toast through JNI by resolving the current activity's application context
 * and calling Toast.makeText with LENGTH_SHORT. On other platforms only the debug log line is
 * written.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using WelneLio;
using UnityEngine;

/// <summary>
/// Toast関連クラス
/// </summary>
namespace BrateVo.DotRike
{
    public static class AndroidToast
    {
        public static void ShowToast(string toastString)
        {
            ConditionalDebug.Log("ShowToast: " + toastString);
            // The platform check keeps the Android Java calls from running anywhere else, while
            // the log line above runs on every platform.
            if (Application.platform == RuntimePlatform.Android)
            {
                using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        using (AndroidJavaObject context = ca.Call<AndroidJavaObject>("getApplicationContext"))
                        {
                            using (AndroidJavaClass toast = new AndroidJavaClass("android.widget.Toast"))
                            {
                                // The text is wrapped as a java.lang.String object before it is
                                // passed to makeText.
                                using (AndroidJavaObject javaString = new AndroidJavaObject("java.lang.String", toastString))
                                {
                                    // Each using block releases its Java reference once show has
                                    // been called, innermost first.
                                    using (
                                        AndroidJavaObject obj = toast.CallStatic<AndroidJavaObject>("makeText",
                                            context, javaString,
                                            toast.GetStatic<int>("LENGTH_SHORT")))
                                    {
                                        obj.Call("show");
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
