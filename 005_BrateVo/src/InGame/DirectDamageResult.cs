namespace InGame
{
    /// <summary>
    /// The rolled outcome of one direct attack: a miss, or a hit for Damage. The parameterless
    /// form is a miss with no damage (a feint).
    /// </summary>
    public class DirectDamageResult
    {
        public DirectDamageResult()
        {
        }

        public DirectDamageResult(int damage)
        {
            IsHit = true;
            Damage = damage;
        }

        public int Damage { get; private set; }
        public bool IsHit { get; private set; }
        public bool IsMiss { get { return !IsHit; } }
    }
}
