namespace BrateVo.DotRike
{
    /// <summary>
    /// Kinds of gallery. Monsters, Items and Equipments are the names the gallery pages use for the same kinds.
    /// </summary>
    public enum GalleryMasterType
    {
        EnemyCharacter = 1,
        Item = 2,
        Equipment = 3,
        Monsters = EnemyCharacter,
        Items = Item,
        Equipments = Equipment,
    }
}
