namespace InGame
{
    /// <summary>
    /// A character's HP and maximum HP, published together as one value.
    /// </summary>
    public struct HpData
    {
        public HpData(int hp, int maxHp)
        {
            Hp = hp;
            MaxHp = maxHp;
        }

        public int Hp { get; private set; }
        public int MaxHp { get; private set; }
    }
}
