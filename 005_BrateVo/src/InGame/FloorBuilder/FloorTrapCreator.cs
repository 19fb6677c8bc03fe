using BrateVo.DotRike;

namespace InGame.FloorBuilder
{
    /// <summary>
    /// Turns trap master ids into traps on the floor; an unknown id gives null, never an
    /// exception.
    /// </summary>
    public class FloorTrapCreator
    {
        MasterGetter _masterGetter;

        public FloorTrapCreator(MasterGetter masterGetter)
        {
            _masterGetter = masterGetter;
        }

        public FieldTrap CreateOrNull(int trapId, Loc loc)
        {
            var trapMaster = _masterGetter.FindTrapMaster(trapId);
            return trapMaster != null ? FieldTrapFactory.Create(trapMaster, loc) : null;
        }
    }
}
