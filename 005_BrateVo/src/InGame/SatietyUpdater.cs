namespace InGame
{
    /// <summary>
    /// Hunger over turns: satiety falls by one point every TurnsPerPoint turns, scaled by the
    /// ratio of the turn (abilities that slow or speed hunger). The part of a point not yet lost
    /// is kept in thousandths of a point, and saved with an interruption.
    /// </summary>
    public class SatietyUpdater
    {
        const int TurnsPerPoint = 10;
        const int FractionPerPoint = 1000;

        int _fraction;

        public SatietyUpdater(int satietyInternal)
        {
            _fraction = satietyInternal;
        }

        /// <summary>
        /// The whole points of satiety lost this turn.
        /// </summary>
        public int Update(float ratio)
        {
            _fraction += (int)(ratio * FractionPerPoint / TurnsPerPoint);
            var decrease = _fraction / FractionPerPoint;
            _fraction %= FractionPerPoint;
            return decrease;
        }

        public int ToInterruptionData()
        {
            return _fraction;
        }
    }
}
