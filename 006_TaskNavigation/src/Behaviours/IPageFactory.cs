/*
 * Abstracts asynchronous creation of pages and registration of an asynchronous callback to run
 * when the created page is destroyed.
 */
using System;
using System.Threading.Tasks;

namespace TaskNavigation.Behaviours
{
    /// <summary>
    /// The T : TView constraint means a factory only produces pages within its own view family.
    /// </summary>
    public interface IPageFactory<TView>
        where TView : PageViewBase
    {
        /// <summary>
        /// 新しいページを作成して破棄時の処理を登録します。
        /// </summary>
        /// <typeparam name="T">作成するページの型</typeparam>
        /// <param name="onDestroying">破棄時のコールバック</param>
        /// <returns>作成されたページ</returns>
        Task<T> CreateAsync<T>(Func<Task> onDestroying)
            where T : TView;
    }
}
