// Stand-in for the PreciseLocale plugin (device region and language): read from env GAME_REGION / GAME_LANGUAGE (defaults JP / ja).
using System;

public static class PreciseLocale
{
    public static string GetRegion()
    {
        var v = Environment.GetEnvironmentVariable("GAME_REGION");
        return string.IsNullOrEmpty(v) ? "JP" : v;
    }

    public static string GetLanguage()
    {
        var v = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
        return string.IsNullOrEmpty(v) ? "ja" : v;
    }
}
