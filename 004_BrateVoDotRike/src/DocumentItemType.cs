namespace BrateVo.DotRike
{
    /// <summary>
    /// Discriminator of DocumentItem; zero selects no concrete item.
    /// </summary>
    public enum DocumentItemType
    {
        InvalidDocumentItem = 0,
        Text = 1,
        Header = 2,
        OpenUrlButton = 3,
    }
}
