namespace InGame
{
    /// <summary>
    /// Which sprite family an SSCharacter is drawn from: the dungeon's player, enemies and
    /// non-player characters, or the same figures on the home screens.
    /// </summary>
    public enum CharacterType
    {
        Player,
        Enemy,
        Npc,
        HomePlayer,
        HomeEnemy,
        HomeNpc,
    }
}
