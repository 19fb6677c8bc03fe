namespace InGame
{
    /// <summary>
    /// Where a search straight ahead of a cell stopped: on a character (Target), against a wall,
    /// or on the last free cell of its range (Nothing). DestinationLoc is the cell reached (the
    /// character's or the wall's), PrevDestinationLoc the cell before it, and FallLoc the cell
    /// where a thrown or shot item comes down.
    /// </summary>
    public class FindFrontResult
    {
        public FindFrontResult(FindFrontResultType type, CharacterBase target, Loc destinationLoc, Loc prevDestinationLoc, Loc fallLoc)
        {
            Type = type;
            Target = target;
            DestinationLoc = destinationLoc;
            PrevDestinationLoc = prevDestinationLoc;
            FallLoc = fallLoc;
        }

        public FindFrontResultType Type { get; private set; }
        public CharacterBase Target { get; private set; }
        public Loc DestinationLoc { get; private set; }
        public Loc PrevDestinationLoc { get; private set; }
        public Loc FallLoc { get; private set; }
        public bool IsWallCollided { get { return Type == FindFrontResultType.Wall; } }
    }
}
