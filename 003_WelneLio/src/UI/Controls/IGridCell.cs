/*
 * Describes a grid cell by its row, its column and its RectTransform.
 */
using UnityEngine;

namespace WelneLio.UI.Controls
{
    public interface IGridCell
    {
        int Row { get; }
        int Column { get; }
        RectTransform RectTransform { get; }
    }
}
