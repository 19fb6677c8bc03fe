using UnityEngine;

namespace InGame
{
    /// <summary>
    /// The lighting over a floor: a lit room, a small light around the player in a passage, the
    /// dark of blindness or full brightness. Here it keeps which light is on and where.
    /// </summary>
    public class MapSpotlight
    {
        public enum LightMode
        {
            Room,
            Passage,
            Blind,
            Bright,
        }

        // The passage light covers the player's cell and the ring around it.
        const int PassageLightCells = 3;

        public MapSpotlight(int rows, int cols, Room[] rooms)
        {
            Rows = rows;
            Cols = cols;
            Rooms = rooms;
            Mode = LightMode.Bright;
            RecalcPassageSpotlightScale();
        }

        public int Rows { get; private set; }
        public int Cols { get; private set; }
        public Room[] Rooms { get; private set; }
        public LightMode Mode { get; private set; }

        /// <summary>
        /// The lit room in Room mode; null otherwise.
        /// </summary>
        public Room LitRoom { get; private set; }

        /// <summary>
        /// The cell the light centres on in Passage and Blind modes.
        /// </summary>
        public Loc LitLoc { get; private set; }

        public Vector3 PassageSpotlightPosition { get; private set; }
        public float PassageSpotlightScale { get; private set; }

        public void ActivateRoomSpotlight(Room room)
        {
            Mode = LightMode.Room;
            LitRoom = room;
        }

        public void ActivatePassageSpotlight(Loc loc)
        {
            Mode = LightMode.Passage;
            LitRoom = null;
            LitLoc = loc;
            PassageSpotlightPosition = loc.ToPosition();
        }

        /// <summary>
        /// Blindness leaves only the player's own cell lit.
        /// </summary>
        public void Blind(Loc loc)
        {
            Mode = LightMode.Blind;
            LitRoom = null;
            LitLoc = loc;
            PassageSpotlightPosition = loc.ToPosition();
        }

        public void Bright()
        {
            Mode = LightMode.Bright;
            LitRoom = null;
        }

        /// <summary>
        /// The passage light follows the walking player between cells.
        /// </summary>
        public void UpdatePassageSpotlightPosition(Vector3 pos)
        {
            PassageSpotlightPosition = pos;
        }

        /// <summary>
        /// The light's size follows the chip size, which changes with the screen.
        /// </summary>
        public void RecalcPassageSpotlightScale()
        {
            PassageSpotlightScale = PassageLightCells * Config.ActualMapChipSize;
        }
    }
}
