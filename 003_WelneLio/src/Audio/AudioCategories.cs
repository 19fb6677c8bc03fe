namespace WelneLio.Audio
{
    /// <summary>
    /// The channels sounds play on: one music at a time, any number of effects.
    /// </summary>
    public enum AudioCategories
    {
        Bgm,
        SoundEffect,
    }
}
