namespace InGame
{
    /// <summary>
    /// フロア上NPCの番号. アセット参照時以為なので, 自由に使えません.
    /// </summary>
    public enum NpcImageId
    {
        FairyRed = 0,
        FairyBlue = 1,
        FairyQueen = 2,
        Witch = 3,
        Cat = 4,
    }
}
