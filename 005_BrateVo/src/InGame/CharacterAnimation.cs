namespace InGame
{
    /// <summary>
    /// Frames of the characters' animations that the dungeon waits for.
    /// </summary>
    public static class CharacterAnimation
    {
        /// <summary> The frame of the attack motion where the swing lands. </summary>
        public const int Attack = 6;
    }
}
