/*
 * Names the weapon restore states: none, visible, or visible with its image.
 */
namespace InGame
{
    public enum SSPlayerEquipmentWeaponRestoreState
    {
        None,
        Visible,
        VisibleAndImage,
    }
}
