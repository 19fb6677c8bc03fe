namespace WelneLio.UI.Controls
{
    /// <summary>
    /// Data bag keys used when no other key is set.
    /// </summary>
    public static class DefaultKeys
    {
        public const string MoveLayerParentChild = "MoveLayerParentChild";
    }
}
