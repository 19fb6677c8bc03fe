namespace BrateVo.DotRike
{
    /// <summary>
    /// A floor guardian that appears once a floor has lasted OccurrenceTurn turns; the message,
    /// when there is one, announces it.
    /// </summary>
    public class GuardianEvent
    {
        public GuardianEvent(int occurrenceTurn, int? guardianEnemyMasterId, string message)
        {
            OccurrenceTurn = occurrenceTurn;
            GuardianEnemyMasterId = guardianEnemyMasterId;
            Message = message;
        }

        public int OccurrenceTurn { get; private set; }

        public int? GuardianEnemyMasterId { get; private set; }

        public string Message { get; private set; }
    }
}
