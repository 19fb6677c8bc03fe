using BrateVo.DotRike.Game;
using BrateVo.DotRike.Pages.Startup;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TaskNavigation.Navigatables.Dialogs;
using WelneLio;

namespace BrateVo.DotRike
{
    public class GdprController
    {
        /// <summary>
        /// Region codes that require consent; lookups are case-sensitive, so codes must match the
        /// casing PreciseLocale returns.
        /// </summary>
        private static readonly HashSet<string> _eeaRegions = new HashSet<string>
        { 
            // 欧州経済領域(EEA)/欧州連合(EU)

            // BE	ベルギー
            // EL	ギリシャ
            // LT	リトアニア
            "BE", "EL", "GR", "LT",

            // PT	ポルトガル
            // BG	ブルガリア
            // ES	スペイン
            "PT", "BG", "ES",

            // LU	ルクセンブルク
            // RO	ルーマニア
            // CZ	チェコ
            "LU", "RO", "CZ",

            // FR	フランス
            // HU	ハンガリー
            // SI	スロベニア
            "FR", "HU", "SI",

            // DK	デンマーク
            // HR	クロアチア
            // MT	マルタ
            "DK", "HR", "MT",

            // SK	スロバキア
            // DE	ドイツ
            // IT	イタリア
            "SK", "DE", "IT",

            // NL	オランダ
            // FI	フィンランド
            "NL", "FI",

            // EE	エストニア
            // CY	キプロス
            // AT	オーストリア
            "EE", "CY", "AT",

            // SE	スウェーデン
            // IE	アイルランド
            // LV	ラトビア
            "SE", "IE", "LV",

            // PL	ポーランド
            // UK	グレートブリテン及び北アイルランド連合王国
            "PL", "UK", "GB",

            // 欧州経済領域(EEA)
            // CH	スイス
            // NO	ノルウェー
            // IS	アイスランド
            // LI	リヒテンシュタイン
            "CH", "NO", "IS", "LI",
        };

        /// <summary>
        /// GDPRにより、リージョン設定が不明、あるいはEEA圏と判定されているか。
        /// </summary>
        public static bool IsRequestLocationInEeaOrUnknown
        {
            get
            {
                var regionName = PreciseLocale.GetRegion();

                // A null or empty region is treated like an EEA region, so consent is asked
                // whenever the region cannot be determined.
                return _eeaRegions.Contains(regionName) || string.IsNullOrEmpty(regionName);
            }
        }

        /// <summary>
        /// GDPR規制国 同意
        /// </summary>
        public static Task GdprConsentRequestAsync(DialogGroup dg, GameModel game, CancellationToken ct)
        {
            // The cancellation token is passed to the iterator but is not checked inside the loop.
            return TaskHelper.StartCoroutine(GdprConsentRequestIterator(dg, game, ct), null);
        }

        private static IEnumerator GdprConsentRequestIterator(DialogGroup dg, GameModel game, CancellationToken ct)
        {
            // Skipped entirely outside the listed regions or once consent has been stored.
            if (IsRequestLocationInEeaOrUnknown && !game.OptionModel.GetGdprAgreed())
            {
                // Loops until the player agrees; declining shows a retry message and the consent
                // dialog again, so startup cannot continue without agreement.
                while (true)
                {
                    var t = dg.ShowAsync<bool>(new GdprConsentRequestDialogModel(game.Masters));
                    yield return t;

                    if (t.Result)
                    {
                        // OK
                        game.OptionModel.SetGdprAgreed();
                        break;
                    }

                    yield return dg.ShowAsync("", TermDefinition.GdprController.Retry);
                }
            }
        }
    }
}
