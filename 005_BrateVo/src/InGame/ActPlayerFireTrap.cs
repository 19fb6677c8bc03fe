using System.Collections;
using BrateVo.DotRike;
using UnityEngine;

namespace InGame
{
    /// <summary>
    /// The player sets off the trap on its tile, by stepping on it or by the foot command: the trap
    /// is revealed, fires with its fire probability (percent), and afterwards breaks with its
    /// failure probability (percent).
    /// </summary>
    public class ActPlayerFireTrap : ActPlayerTrapBase
    {
        private readonly bool _isFootCommand;
        private bool _isFired;

        public ActPlayerFireTrap(Player player, FieldTrap fieldTrap, bool isFootCommand = false)
            : base(player, fieldTrap)
        {
            _isFootCommand = isFootCommand;
        }

        public override bool IsMoveNextFloorRequested
        {
            get { return _isFired && FieldTrap.Trap.IsMoveNextFloorRequested; }
        }

        protected override IEnumerator Run(MainSystem sys)
        {
            FieldTrap.OnDiscovered(Player.IsBlindness);
            FieldTrap.LastFiredTurn = sys.FloorTurnCount;
            if (!Utils.IsFire(FieldTrap.Trap.FireProbability, sys.Random))
            {
                yield return sys.MessageWithWait(string.Format(TermDefinition.DungeonPage.ActPlayerMissFireTrap_NotFire, FieldTrap.Name));
                yield break;
            }

            _isFired = true;
            sys.Message(string.Format(TermDefinition.DungeonPage.ActPlayerFireTrap_StepOnFormat, FieldTrap.Name));
            FieldTrap.PlayOn();
            yield return new WaitForSeconds(0.3f);
            yield return FieldTrap.Trap.Use(Player, sys);

            if (Utils.IsFire(FieldTrap.Trap.FailureProbability, sys.Random))
            {
                sys.RemoveFieldTrap(FieldTrap);
                yield return sys.MessageWithWait(string.Format(TermDefinition.DungeonPage.ActPlayerFireTrap_BrokenFormat, FieldTrap.Name));
            }
        }

        public override PlayerActRecord ToPlayerActRecord()
        {
            // A trap stepped on comes back with the move that led onto it.
            return _isFootCommand ? new PlayerActRecord(PlayerActType.FireTrapByFootCommand, Player.Dir, 0, 0) : PlayerActRecord.Discard;
        }
    }
}
