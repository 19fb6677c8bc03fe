/*
 * Names the turn-start events; None, value 0, is the default.
 */
namespace InGame
{
    public enum TurnStartEvent
    {
        None,
        WitchEventInDevilFloor,//ウィッチ出現演出
        WitchEventInDevilDragonFloor,//ウィッチ凸演出
    }
}
