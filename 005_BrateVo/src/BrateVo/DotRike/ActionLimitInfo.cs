namespace BrateVo.DotRike
{
    /// <summary>
    /// One step of a floor's squall limit: on the given turn of a floor the message is shown, and
    /// when IsMoveNextFloor is set the squall carries the player to the next floor.
    /// </summary>
    public class ActionLimitInfo
    {
        public ActionLimitInfo(int turn, string message, bool isMoveNextFloor)
        {
            Turn = turn;
            Message = message;
            IsMoveNextFloor = isMoveNextFloor;
        }

        public int Turn { get; private set; }

        public string Message { get; private set; }

        public bool IsMoveNextFloor { get; private set; }
    }
}
