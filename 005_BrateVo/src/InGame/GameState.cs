/*
 * Names the states of play: waiting for input or replay, the turn phases, stairs confirmation,
 * death and revive handling, floor transitions, open windows, dialogs and help. WaitInput, value
 * 0, is the default.
 */
namespace InGame
{
    public enum GameState
    {
        WaitInput,
        ReplayWaiting,
        ReplayItemSelecting,
        Act,
        TurnStart,
        TurnEnding,
        TurnEnded,

        ConfirmStairsDialog,

        /// <summary>
        /// Each of the six outcomes below has a _WaitForRunningAct member that is listed before its
        /// plain member.
        /// </summary>
        PlayerDie_WaitForRunningAct,
        PlayerDie,
        PlayerRevive_WaitForRunningAct,
        PlayerRevive,
        PlayerReviveInTutorial_WaitForRunningAct,
        PlayerReviveInTutorial,
        PlayerDiedInPuzzle_WaitForRunningAct,
        PlayerDiedInPuzzle,
        DevilDied_WaitForRunningAct,
        BossDied_WaitForRunningAct,
        DevilDied,
        BossDied,

        NextFloorTransition,
        FloorEntered,
        ContinueFromInterruptionData,
        DisplayItemWindow,
        DisplayFootItemCommandWindow,
        DisplayFootTrapCommandWindow,
        DisplayDialog,
        DisplayMinimap,
        ChangeInDirection,
        HelpStartPlay,
        HelpPlaying,
        TurnStartEvent,
        None,
    }
}
