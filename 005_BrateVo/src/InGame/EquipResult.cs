/*
 * Names equip outcomes; Equiped and CursedNotRemovable are aliases holding the same values as
 * Equipped and EquippedCursed.
 */
namespace InGame
{
    public enum EquipResult
    {
        Equipped,
        Removed,
        EquippedCursed,
        CannotRemoveForCursed,

        Equiped = Equipped,
        CursedNotRemovable = EquippedCursed,
    }
}
