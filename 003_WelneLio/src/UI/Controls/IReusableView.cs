/*
 * Gives a reusable view one parameterless Reset operation.
 */
namespace WelneLio.UI.Controls
{
    // 外部でラップされたスクロールビューを使い回しなどする場合などに実装する
    public interface IReusableView
    {
        void Reset();
    }
}
