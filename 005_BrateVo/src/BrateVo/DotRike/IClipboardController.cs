namespace BrateVo.DotRike
{
    /// <summary>
    /// クリップボードにテキスト送信を行う
    /// </summary>
    public interface IClipboardController
    {
        /// <summary>
        /// テキストをクリップボードに送信
        /// </summary>
        void CopyToClipboard(string text);
    }
}
