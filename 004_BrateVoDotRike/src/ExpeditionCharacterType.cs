namespace BrateVo.DotRike
{
    /// <summary>
    /// Who walks in the expedition scene.
    /// </summary>
    public enum ExpeditionCharacterType
    {
        Player = 0,
        Maid01 = 1,
        Maid02 = 2,
    }
}
