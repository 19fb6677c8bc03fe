namespace InGame
{
    /// <summary>
    /// A character's satiety and maximum satiety, published together as one value.
    /// </summary>
    public struct SatietyData
    {
        public SatietyData(int satiety, int maxSatiety)
        {
            Satiety = satiety;
            MaxSatiety = maxSatiety;
        }

        public int Satiety { get; private set; }
        public int MaxSatiety { get; private set; }
    }
}
