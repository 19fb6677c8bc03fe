/*
 * Names the turn-end events: saving interruption data or saving boss death replay data.
 */
namespace InGame
{
    public enum TurnEndedEvent
    {
        SaveInterruptionData,
        SaveBossDeathReplayData,
    }
}
