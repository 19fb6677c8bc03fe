namespace BrateVo.DotRike
{
    /// <summary>
    /// The eight directions a character can face, clockwise from north (up on screen). The other
    /// names are aliases that callers use for the same eight values; None/INVALID mean no facing.
    /// </summary>
    public enum Dir
    {
        None = -1,
        INVALID = -1,
        N = 0,
        NE = 1,
        E = 2,
        SE = 3,
        S = 4,
        SW = 5,
        W = 6,
        NW = 7,
        End = 8,

        North = N, Up = N, Back = N, DIR_0 = N,
        NorthEast = NE, RightUp = NE, RU = NE, UpRight = NE, TopRight = NE,
        East = E, Right = E,
        SouthEast = SE, RightDown = SE, RD = SE, DownRight = SE, BottomRight = SE,
        South = S, Down = S, DOWN = S, Front = S, _D = S,
        SouthWest = SW, LeftDown = SW, DownLeft = SW, BottomLeft = SW,
        West = W, Left = W,
        NorthWest = NW, LeftUp = NW, LU = NW, UpLeft = NW, TopLeft = NW, DIR_7 = NW,
    }
}
