/*
 * Names of the saved player-data properties, numbered implicitly in declaration order from Gold at
 * 0 to AcquiredItemIds at 38.
 */
namespace BrateVo.DotRike
{
    public enum SyncRepositoryProperties
    {
        Gold,
        ExpeditionTicket,
        EquippedItemIds,
        BaggageItems,
        StorehouseItems,
        PurchasedExtendStorehouseCapacityProductMasterIds,
        LatestSelectedCharacterId,
        UnlockedCharacterIds,
        IsDungeonSalvation,
        DungeonRecords,
        GalleryAchievements,
        ExpeditionRecords,
        CurrentExpedition,
        ExpeditionCompleteInstantlyLog,
        ExpeditionNetworkFailedCount,
        ExpeditionValidationSuccessCount,
        ReadDramas,
        ReadTips,
        IsOpeningRead,
        IsEndingRead,
        IsAchievedTimeAttack,
        PurchasedShopMasterIds,
        ShopLineupIds,
        DungeonLineupIds,
        IsAcquiredBread,
        IsHideAdBanner,
        OpenedDungeonRewardGiftIds,
        OpenedOneTimeGiftIds,
        OpenedGalleryGiftIds,
        OpenedDailyGiftDateTime,
        TotalDungeonPlayTimeSeconds,
        IsAcquiredTrophy,
        IsBoosting,
        PurchasedBoostItem,
        IsReviewed,
        Medal,
        AdWatchedDateTimes,
        EquippedHeadgears,
        /// <summary>
        /// Because the numbers come from position, inserting a member anywhere above shifts every
        /// later value by one. If these values are ever stored or exchanged as integers, new
        /// members belong after this one.
        /// </summary>
        AcquiredItemIds,
    }
}
