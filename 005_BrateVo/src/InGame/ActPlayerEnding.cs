/*
 * Plays the player's ending. Run passes RunIterator and the token given at construction to
 * MainSystem.OpeningAsync and waits on what it returns. The iterator starts the title music, waits
 * for the player's joy motion, and then waits for the ending drama, which gets the token
 * OpeningAsync passes in.
 */
using System.Collections;
using System.Threading;
using BrateVo.DotRike.ResourceModel;

namespace InGame
{
    /// <summary>
    /// プレイヤーのエンディング演出アクション。
    /// </summary>
    public class ActPlayerEnding : ActPlayerBase
    {
        private readonly CancellationToken _ct;

        public ActPlayerEnding(Player player, CancellationToken ct)
            : base(player)
        {
            _ct = ct;
        }

        /// <summary>
        /// アクションの結果の種類。
        /// </summary>
        public ActUpdateResultType ResultType
        {
            // This result is fixed and does not depend on how the run went.
            get { return ActUpdateResultType.EndingFinished; }
        }

        protected override IEnumerator Run(MainSystem sys)
        {
            yield return sys.OpeningAsync(ct => RunIterator(sys, ct), _ct);
        }

        private IEnumerator RunIterator(MainSystem sys, CancellationToken ct)
        {
            sys.Play(Musics.BgmTitle);
            yield return Player.PlayOneShotJoy0();
            yield return sys.PlayEndingDrama(ct);
        }

        public override PlayerActRecord ToPlayerActRecord()
        {
            // The ending is not kept as a player move.
            return PlayerActRecord.Discard;
        }
    }
}
