namespace BrateVo.DotRike
{
    /// <summary>
    /// Discriminator of GameSettingMaster: which part of the game a setting record is for.
    /// </summary>
    public enum GameSettingMasterType
    {
        Dungeon = 1,
        Storehouse = 2,
        Drama = 3,
        Expedition = 4,
        Home = 5,
        Gifts = 6,
        OptionMenu = 7,
        DungeonShop = 8,
        Shop = 9,
        Gallery = 10,
        GalleryReward = 11,
    }
}
