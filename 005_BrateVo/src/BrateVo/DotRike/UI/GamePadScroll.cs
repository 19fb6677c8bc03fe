using System;
using System.Linq;
using System.Reactive.Disposables;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.UI
{
    /// <summary>
    /// Moves a cursor over the active rows of a scroll list with the pad: up and down select the
    /// row before or after (the first press selects the first row) and scroll it into view; A
    /// passes the selected row's index, counted among the active rows, to the action. Disposing
    /// ends it.
    /// </summary>
    public class GamePadScroll : IDisposable
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly ScrollRect _scroll;
        private int _index = -1;

        public GamePadScroll(GamePadController gamePad, ScrollRect scroll, Action<int> onButtonClickDown)
        {
            _scroll = scroll;
            _disposables.Add(gamePad.ButtonDown(GamePadController.ButtonType.Up, () => null, () => Move(-1)));
            _disposables.Add(gamePad.ButtonDown(GamePadController.ButtonType.Down, () => null, () => Move(1)));
            _disposables.Add(gamePad.ButtonDown(GamePadController.ButtonType.A, () => null, () =>
            {
                if (_index >= 0 && _index < Rows().Length) onButtonClickDown(_index);
            }));
        }

        private Transform[] Rows()
        {
            return _scroll.content.Cast<Transform>().Where(x => x.gameObject.activeInHierarchy).ToArray();
        }

        private void Move(int step)
        {
            var rows = Rows();
            if (rows.Length == 0) return;
            _index = Mathf.Clamp(_index < 0 ? 0 : _index + step, 0, rows.Length - 1);
            var selectable = rows[_index].GetComponentInChildren<Selectable>();
            if (selectable != null) selectable.Select();
            // Normalized vertical position: 1 shows the top row, 0 the bottom one.
            _scroll.verticalNormalizedPosition = rows.Length == 1 ? 1f : 1f - (float)_index / (rows.Length - 1);
        }

        public void Dispose()
        {
            _disposables.Dispose();
        }
    }
}
