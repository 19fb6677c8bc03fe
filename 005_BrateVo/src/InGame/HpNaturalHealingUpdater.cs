namespace InGame
{
    /// <summary>
    /// Natural HP regain: each turn brings maxHp / healingRate HP, so a character heals fully in
    /// healingRate turns. The part of a point not yet earned is carried in HpFraction (in
    /// 1/healingRate points) from turn to turn and across interruptions.
    /// </summary>
    public class HpNaturalHealingUpdater
    {
        int _maxHp;
        readonly int _healingRate;

        public HpNaturalHealingUpdater(int maxHp, int healingRate, int initialFraction)
        {
            _maxHp = maxHp;
            _healingRate = healingRate;
            HpFraction = initialFraction;
        }

        public int HpFraction { get; private set; }

        /// <summary>
        /// The whole points of HP earned this turn; none when the rate allows no regain.
        /// </summary>
        public int NextTurn()
        {
            if (_healingRate <= 0)
            {
                return 0;
            }
            HpFraction += _maxHp;
            var heal = HpFraction / _healingRate;
            HpFraction %= _healingRate;
            return heal;
        }

        public void UpdateMaxHp(int maxHp)
        {
            _maxHp = maxHp;
        }
    }
}
