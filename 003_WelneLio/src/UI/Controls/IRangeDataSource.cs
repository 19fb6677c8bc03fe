/*
 * Describes a movable window over a list. It has a position and a maximum count, operations to
 * move or reset either end, and flags that report reaching the front or back end.
 */
using System.Collections;

namespace WelneLio.UI.Controls
{
    public interface IRangeDataSource
    {
        IList Items { get; }

        int Position { get; }

        int MaxCount { get; }

        void MoveFront();

        bool IsFrontEnd { get; }

        void MoveBack();

        bool IsBackEnd { get; }

        void ResetFront();

        void ResetBack();
    }
}
