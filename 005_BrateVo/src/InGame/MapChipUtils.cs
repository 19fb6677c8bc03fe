namespace InGame
{
    /// <summary>
    /// Chip numbers of wall and water cells from their 3x3 neighbourhood (row-major, the cell
    /// itself at 4): a base number plus one bit per orthogonal neighbour of the same kind
    /// (1 up, 2 right, 4 down, 8 left).
    /// </summary>
    public static class MapChipUtils
    {
        const int WallChipBase = 40;
        const int WaterChipBase = 56;
        const int TorchChip = 84;

        static int CrossMask(int[] kind)
        {
            return kind[1] | kind[5] << 1 | kind[7] << 2 | kind[3] << 3;
        }

        /// <summary>
        /// On the torch sets (0 and 2) one wall face in 8 above an open cell carries a torch.
        /// </summary>
        public static int GetWallMapChipNo(int[] kind, int mapChipId, VariationMapChipResolver resolver)
        {
            var mask = CrossMask(kind);
            var isFace = (mask & 4) == 0;
            if (isFace && (mapChipId == 0 || mapChipId == 2) && resolver.IsVariation(8)) return TorchChip;
            return WallChipBase + mask;
        }

        public static int GetWaterMapChipNo(int[] kind)
        {
            return WaterChipBase + CrossMask(kind);
        }
    }
}
