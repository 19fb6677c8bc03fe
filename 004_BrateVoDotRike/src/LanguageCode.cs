namespace BrateVo.DotRike
{
    public enum LanguageCode
    {
        /// <summary>
        /// Zero is Undefined, so an unset language never reads as Japanese.
        /// </summary>
        Undefined   = 0,
        Ja          = 1, // 日本語
        En          = 2, // 英語
        Zht         = 3, // 繁体字中国語

        // The names LocalizationManager uses for the same values.
        Unknown     = Undefined,
        Japanese    = Ja,
    }
}
