using UnityEngine;
using System.Reactive.Linq;

namespace WelneLio.UI.Controls
{
    /// <summary>
    /// 項目を表示し、選択しやすいアイテムテンプレートや選択モードを管理する。
    /// </summary>
    public class ListView : Selector
    {
    }
}
