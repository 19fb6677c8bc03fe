namespace BrateVo.DotRike
{
    /// <summary>
    /// Helps named by the screen they explain; the value is the help's id.
    /// </summary>
    public enum HelpType
    {
        充消化試合選択画面 = 2002,
    }
}
