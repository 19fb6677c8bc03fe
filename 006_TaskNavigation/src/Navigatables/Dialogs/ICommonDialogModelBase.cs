using UnityEngine;

namespace TaskNavigation.Navigatables.Dialogs
{
    /// <summary>
    /// Content a common dialog shows: its texts, its button mode, its button labels and its text
    /// alignment.
    /// </summary>
    public interface ICommonDialogModelBase
    {
        /// <summary>
        /// タイトル
        /// </summary>
        string Title { get; }

        /// <summary>
        /// 説明文
        /// </summary>
        string Description { get; }

        /// <summary>
        /// OKモード
        /// </summary>
        CommonDialogMode Mode { get; }

        /// <summary>
        /// ボタンラベル取得
        /// </summary>
        /// <param name="index">インデックス</param>
        /// <returns>ラベル文字列</returns>
        string GetLabel(int index);

        /// <summary>
        /// テキスト位置
        /// </summary>
        TextAlignment Alignment { get; }
    }
}
