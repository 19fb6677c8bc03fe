using UnityEngine;
using UnityEngine.UI;

namespace WelneLio.UI.Controls
{
    /// <summary>
    /// A grid layout whose cells are placed by their row and column, so a virtualizing list can
    /// place only the cells it shows.
    /// </summary>
    public class UniformGridLayoutGroup : GridLayoutGroup
    {
        public void AddUpdateCells(IGridCell[] cells)
        {
            foreach (var cell in cells)
            {
                if (cell.RectTransform == null) continue;
                SetChildAlongAxis(cell.RectTransform, 0, padding.left + cell.Column * (cellSize.x + spacing.x), cellSize.x);
                SetChildAlongAxis(cell.RectTransform, 1, padding.top + cell.Row * (cellSize.y + spacing.y), cellSize.y);
            }
        }
    }
}
