/*
 * Names the owner of a skill: an enemy, an item, a trap, or the player's self destruction.
 */
namespace InGame
{
    public enum SkillOwnerType
    {
        Enemy,
        Item,
        Trap,
        PlayerSelfDestruction,
    }
}
