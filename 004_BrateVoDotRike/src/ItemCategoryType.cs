namespace BrateVo.DotRike
{
    /// <summary>
    /// Values start at 1, so a default zero matches no category.
    /// </summary>
    public enum ItemCategoryType
    {
        Weapon = 1,
        Shield = 2,
        Arrow = 3,
        Food = 4,
        Potion = 5,
        Magic = 6,
        Wand = 7,
        Gold = 8,
        Accessory = 9,
        Crystal = 10,
        ExpeditionTicket = 11,
        Headgear = 12,

        // Names the dungeon and its pages use for the categories above.
        Sword = Weapon,
        WeaponStart = Weapon,
        Bread = Food,
        Baked = Food,
        Plant = Food,
        Grass = Potion,
        Medicine = Potion,
        Scroll = Magic,
        Book = Magic,
        Rod = Wand,
        Stick = Wand,
        Ring = Accessory,
        CrystalOfEnemy = Crystal,
        Firestone = Crystal,
        Ticket = ExpeditionTicket,
        HeadGear = Headgear,
        Armor = Shield,

        // Categories that only the dungeon's item acts name.
        WeaponOne = 101,
        EnemyDamageUpItem = 102,
        PersonaEffectItem = 103,
        ThrowingItem = 104,
        WandThrowing = 105,
        PotionSet = 106,
        Clicker = 107,
        Coin = 108,
        MedalBronze = 109,
        MedalSilver = 110,
        MedalGold = 111,
        Furniture = 112,

        // Shop goods that dress the character.
        Skin = 113,
        Costume = 114,
        Scene = 115,
    }
}
