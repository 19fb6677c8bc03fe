/*
 * Copies text to the Android clipboard by creating a Java ClipboardController object, calling its
 * CopyToClipboard method and then disposing the Java object.
 */
using UnityEngine;

/// <summary>
/// クリップボードを操作するクラス
/// </summary>
namespace BrateVo.DotRike
{
    public class AndroidClipboardController : IClipboardController
    {
        public void CopyToClipboard(string text)
        {
            using (AndroidJavaObject clipboardController = new AndroidJavaObject("jp.bratevo.clipboardutils.ClipboardController"))
            {
                clipboardController.Call("CopyToClipboard", text);
            }
        }
    }
}
