using System;

namespace InGame
{
    /// <summary>
    /// The minimap of a floor: it draws the cells its model has seen (MapModel.IsKnown); here it
    /// keeps whether the stairs mark shows.
    /// </summary>
    public class MiniMapView : IDisposable
    {
        public MiniMapView(MapModel map)
        {
            IsStairsShown = map.StairsVisible == MapModel.StairsVisibleState.IsShowing;
        }

        public bool IsStairsShown { get; private set; }
        public bool IsDisposed { get; private set; }

        public void ShowStairs()
        {
            IsStairsShown = true;
        }

        public void HideStairs()
        {
            IsStairsShown = false;
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
