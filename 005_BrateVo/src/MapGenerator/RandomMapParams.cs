namespace MapGenerator
{
    public class RandomMapParams
    {
        public Size Scale { get; set; }
        public int NumberOfRooms { get; set; }

        /// <summary>
        /// Percent chance that two neighbouring sections get a corridor beyond those that join
        /// every room, which makes loops.
        /// </summary>
        public int DiggingRate { get; set; }
    }
}
