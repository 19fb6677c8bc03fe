namespace InGame.FloorBuilder
{
    public static class HelpIdGetter
    {
        /// <summary>
        /// Tiles of a fixed map are numbered from 0, tips masters from 1.
        /// </summary>
        public static int ToFixedMapTipsId(int tipsIdInTiled)
        {
            return tipsIdInTiled + 1;
        }
    }
}
