using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// What a finished run brings home: how the run ended, its adventure result (which keeps a
    /// clear as Clear), the items of the baggage and which of them were equipped (and cursed),
    /// what it met and found for the galleries.
    /// </summary>
    public class DungeonResult
    {
        public DungeonResult(DungeonResultType resultType, AdventureResult adventureResult, Item[] baggageItems, int[] equippedItemIds, int[] cursedEquippedItemIds, GalleryAchievement[] galleryAchievements)
        {
            ResultType = resultType;
            AdventureResult = adventureResult;
            BaggageItems = baggageItems;
            EquippedItemIds = equippedItemIds;
            CursedEquippedItemIds = cursedEquippedItemIds;
            GalleryAchievements = galleryAchievements;
        }

        public AdventureResult AdventureResult { get; private set; }

        public DungeonResultType ResultType { get; private set; }

        public Item[] BaggageItems { get; private set; }

        public int[] EquippedItemIds { get; private set; }

        public int[] CursedEquippedItemIds { get; private set; }

        public GalleryAchievement[] GalleryAchievements { get; private set; }
    }
}
