/*
 * Forwards clipboard copies to an IClipboardController chosen in the constructor, which is always
 * the Android implementation whatever the platform.
 */
using UnityEngine;

/// <summary>
/// クリップボードを操作するクラス
/// </summary>
namespace BrateVo.DotRike
{
    public class ClipboardController : IClipboardController
    {
        private IClipboardController _iClipboardController;

        public ClipboardController()
        {
            _iClipboardController = new AndroidClipboardController();
        }

        public void CopyToClipboard(string text)
        {
            if (_iClipboardController != null)
            {
                _iClipboardController.CopyToClipboard(text);
            }
        }
    }
}
