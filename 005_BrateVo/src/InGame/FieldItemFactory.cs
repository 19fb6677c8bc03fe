namespace InGame
{
    /// <summary>
    /// Puts items on the floor.
    /// </summary>
    public static class FieldItemFactory
    {
        /// <summary>
        /// The item lying at loc, seen at once unless the player is blind; isChecked marks it as
        /// already dealt with there (see FieldItemContentModel.IsChecked).
        /// </summary>
        public static FieldItemContentModel CreateWithDiscovered(DungeonItem item, Loc loc, bool isBlindness, bool isChecked = false)
        {
            return new FieldItemContentModel(item, loc)
            {
                Visible = !isBlindness,
                IsChecked = isChecked,
            };
        }
    }
}
