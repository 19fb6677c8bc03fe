/*
 * Holds what one expedition produced: the reward item, an optional drama id, the character that
 * went and the expedition's master data, all fixed by the constructor since the setters are
 * private.
 */
namespace BrateVo.DotRike
{
    public class ExpeditionResult
    {
        public Item Reward { get; private set; }
        public int? DramaId { get; private set; }
        public ExpeditionMaster ExpeditionMaster { get; private set; }
        public ExpeditionCharacter Character { get; private set; }
        public ExpeditionResult(Item reward,int? dramaId,ExpeditionCharacter expeditionCharacter,ExpeditionMaster master)
        {
            Reward = reward;
            DramaId = dramaId;
            Character = expeditionCharacter;
            this.ExpeditionMaster = master;
        }
    }
}
