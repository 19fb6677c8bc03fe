namespace InGame
{
    /// <summary>
    /// Why a piece of damage happened: its cause, the name of its source (for messages and the
    /// player's death reason) and its extra attribute.
    /// </summary>
    public class DamageCause
    {
        public DamageCause(CauseType type, string sourceName, CauseAttribute attribute = CauseAttribute.None)
        {
            Type = type;
            SourceName = sourceName;
            Attribute = attribute;
        }

        public CauseType Type { get; private set; }
        public string SourceName { get; private set; }
        public CauseAttribute Attribute { get; private set; }

        /// <summary>
        /// An enemy finished off by a monster crystal's power always leaves an item behind.
        /// </summary>
        public bool IsItemDropPromised { get { return Type == CauseType.ItemCrystal; } }
    }
}
