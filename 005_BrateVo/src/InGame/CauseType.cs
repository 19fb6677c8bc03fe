/*
 * Damage sources: enemies and reflected enemy blows, traps, hunger, poison, the player's own
 * attacks and throws, and item categories from weapons to crystals.
 */
namespace InGame
{
    /// <summary>
    /// What dealt a piece of damage.
    /// </summary>
    public enum CauseType
    {
        Enemy,
        EnemyDirectAttackReflection,
        Trap,
        Hunger,
        Poison,
        LimitSkill,
        PlayerArrowAttack,
        PlayerItemThrowing,
        PlayerSelfDestruction,
        ItemWeapon,
        ItemShield,
        ItemArrow,
        ItemFood,
        ItemPotion,
        ItemMagic,
        ItemWand,
        ItemGold,
        ItemRing,
        ItemCrystal,
    }
}
