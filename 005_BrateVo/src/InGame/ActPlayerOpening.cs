/*
 * Runs the dungeon opening as a player act. Run hands RunIterator to sys.OpeningAsync together
 * with the token captured at construction, and RunIterator starts the BGM and then waits for the
 * opening drama. A full-screen black mask is created when the act is built, and FadeOut and FadeIn
 * drive its alpha through CAction.Lerp. The act reports OpeningFinished as its result type and is
 * discarded from the player record.
 */
using System.Collections;
using GeneratedCommon;
using BrateVo.DotRike.ResourceModel;
using UnityEngine;
using System.Threading;

namespace InGame
{
    /// <summary>
    /// プレイヤーのダンジョン進行アクション。
    /// </summary>
    public class ActPlayerOpening : ActPlayerBase
    {
        /// <summary>
        /// 画面全体を覆う黒いマスクのGameObject。
        /// </summary>
        private GameObject _mask;

        /// <summary>
        /// Token from the constructor, given to OpeningAsync; RunIterator receives the lambda's own
        /// ct parameter, not this field.
        /// </summary>
        private CancellationToken _ct;

        /// <summary>
        /// 初期化する。
        /// </summary>
        public ActPlayerOpening(Player player, CancellationToken ct)
            : base(player)
        {
            _ct = ct;
            // The mask exists as soon as the act is constructed, before Run starts; the 40x40
            // sprite is scaled by 100 to span the screen.
            _mask = UnityUtils.Create(BundlePath.GetBlack40x40(), LayerManager.GetLayer("Map Layer"));
            _mask.ScaleBy(100f);
        }

        /// <summary>
        /// アクションの結果の種類。
        /// </summary>
        public ActUpdateResultType ResultType
        {
            get { return ActUpdateResultType.OpeningFinished; }
        }

        /// <summary>
        /// このアクションを実行する。
        /// </summary>
        /// <param name="sys">メインシステム。</param>
        /// <returns>アクション中であれば true、終了していれば false。</returns>
        protected override IEnumerator Run(MainSystem sys)
        {
            yield return sys.OpeningAsync(ct => RunIterator(sys, ct), _ct);
        }

        private IEnumerator RunIterator(MainSystem sys, CancellationToken ct)
        {
            //ダンジョンBGM再生
            sys.Play(Musics.BgmTitle);

            //エントランスを通過していない状態でのダンジョン開幕演出
            yield return sys.PlayOpeningDrama(10, ct);
        }


        /// <summary>
        /// FadeOut
        /// </summary>
        /// <returns>アクション中であれば true、終了していれば false。</returns>
        private IEnumerator FadeOut()
        {
            // The callback writes every interpolated value to the mask's alpha; here the values
            // run from 0 to 1, the reverse of FadeIn.
            yield return CAction.Lerp(0.9f, 0, 1,
                a =>
                {
                    _mask.SetAlpha(a);
                });
            yield break;

        }

        /// <summary>
        /// FadeIn
        /// </summary>
        /// <returns>アクション中であれば true、終了していれば false。</returns>
        private IEnumerator FadeIn()
        {
            yield return CAction.Lerp(0.9f, 1, 0,
                a =>
                {
                    _mask.SetAlpha(a);
                });
            yield break;
        }


        /// <summary>
        /// プレイヤー向けの行動記録に変換する。
        /// </summary>
        /// <returns>行動記録。</returns>
        public override PlayerActRecord ToPlayerActRecord()
        {
            return PlayerActRecord.Discard;
        }
    }
}
