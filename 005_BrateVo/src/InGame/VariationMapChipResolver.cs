using WelneLio.Randoms;

namespace InGame
{
    /// <summary>
    /// Picks the chips that vary from cell to cell, so a floor does not look tiled.
    /// </summary>
    public class VariationMapChipResolver
    {
        const int FloorChip = 1;
        const int WornFloorChipCount = 2;
        const int RubbleChip = 25;

        readonly DungeonMapChipType _type;
        readonly RandomBase _random;

        public VariationMapChipResolver(DungeonMapChipType type, RandomBase random)
        {
            _type = type;
            _random = random;
        }

        /// <summary>
        /// One floor cell in 16 gets a worn chip (2 or 3); on the remains set it is rubble.
        /// </summary>
        public int GetFloorMapChipId()
        {
            if (!IsVariation(16)) return FloorChip;
            return _type == DungeonMapChipType.Remains ? RubbleChip : FloorChip + 1 + _random.Next(WornFloorChipCount);
        }

        /// <summary>
        /// True once in oneIn draws.
        /// </summary>
        public bool IsVariation(int oneIn)
        {
            return _random.Next(oneIn) == 0;
        }
    }
}
