using System;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// ポーズ時と再開時の処理を行う
    /// </summary>
    public interface ISuspend
    {
        /// <summary>
        /// ポーズ状態から抜けたら実行
        /// </summary>
        IObservable<System.Null> ReturnFromSuspend { get; }

        /// <summary>
        /// ポーズ状態に入ったら実行
        /// </summary>
        IObservable<System.Null> PausedOrQuitted { get; }
    }
}
