/*
 * Wraps the Unity Social API backed by Google Play Games. It authenticates with a timeout, reports
 * leaderboard scores and achievements derived from dungeon results, shows the platform UIs, and
 * keeps the saved IsSignin flag in line with the real authentication state. IsSignin gates all
 * reporting, while AuthAsync is the common entry to the platform. The most recent authentication
 * attempt is tracked in _tcs, and starting another attempt cancels it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using BrateVo.DotRike.Game;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace BrateVo.DotRike
{
    public class SocialController
    {
        /// <summary>
        /// IsSignIn is the user's saved preference, while IsAuthenticated reads the live platform
        /// state.
        /// </summary>
        private bool IsSignIn => _game.OptionModel.IsSignin;
        private bool IsAuthenticated => Social.localUser.authenticated;

        private readonly GameModel _game;
        private readonly DialogGroup _dialogGroup;

        private TaskCompletionSource<object> _tcs;

        public SocialController(GameModel game, DialogGroup dialogGroup)
        {
            _game = game;
            _dialogGroup = dialogGroup;
        }

        public Task<bool> SignIn(bool isForce = false)
        {
            // Unless forced, a user who has not opted in gets false without any platform call.
            if (!IsSignIn && !isForce)
            {
                //isForceを指定しない場合ゲーム設定でサインインできない場合はAPI接続を行わない
                return Task.FromResult(false);
            }
            
            // isForce is passed as showError, so only a forced sign-in shows the failure dialog.
            return AuthAsync(isForce)
                .Then(_ =>
                {
                    // The saved flag follows the actual result, so a failed forced sign-in leaves
                    // it false.
                    _game.OptionModel.IsSignin = IsAuthenticated;
                    _game.OptionModel.SaveClientConfig();
                    return IsAuthenticated;
                });
        }

        /// <summary>
        /// ユーザーを認証します。
        /// 認証済みの場合はすぐ抜ける呼び出しのため、呼び出し前にIsAuthenticatedのチェックは不要です。
        /// 認証に失敗した場合はTaskを例外付きで完了させるか何もせずTaskを継続し続けます。
        /// 呼び出し側は例外及び無応答への対応をしてしてください。
        /// </summary>
        public Task AuthAsync(bool showError = true)
        {
            ConditionalDebug.Log("AuthAsync " + IsAuthenticated);
            if (IsAuthenticated)
            {
                return Task.CompletedTask;
            }
            if (_tcs != null)
            {
                // A newer attempt cancels the older completion source. The older attempt's own
                // wait still ends when its timeout or its success fires.
                _tcs.TrySetCanceled();
            }
            var tcs = new TaskCompletionSource<object>();
            _tcs = tcs;

            // 認証のダイアログが出なかった場合はタイムアウトを設けます。
            var timeOut = TaskHelper.DelayFrame(1800);

            // Only success completes tcs; a failure leaves it pending, so the timeout is what ends
            // the wait.
            Social.localUser.Authenticate((success, error) =>
            {
                if (success)
                {
                    ConditionalDebug.Log("Authenticated, checking achievements name=" + Social.localUser.userName + " id=" + Social.localUser.id);
                    tcs.TrySetResult(null);
                }
                else
                {
                    ConditionalDebug.Log("Failed to authenticate:" + error);
                    if (showError)
                    {
                        //エラー表示はfire and forgetで行いましょう
                        var message = TermDefinition.SocialController.FailedAuthenticate;
                        // The dialog is not awaited, so the authentication callback returns
                        // immediately.
                        _dialogGroup.ShowAsync(message).FireAndForget();
                    }
                }
            });

            // Finishes on success or timeout, whichever comes first, then cancels tcs, which does
            // nothing if it already succeeded. Callers should read IsAuthenticated rather than
            // rely on the task's outcome.
            return Task.WhenAny(timeOut, tcs.Task).Then(_ => { tcs.TrySetCanceled(); });
        }
        /// <summary>
        /// アカウントをサインアウトさせます
        /// </summary>
        public Task SignOutAsync()
        {
            try
            {
                // The cast requires Social.Active to be PlayGamesPlatform. Any exception becomes a
                // faulted task and leaves the saved flag unchanged.
                PlayGamesPlatform platform = (PlayGamesPlatform)Social.Active;
                platform.SignOut();
            }
            catch (Exception e)
            {
                return Task.FromException(e);
            }

            _game.OptionModel.IsSignin = false;
            _game.OptionModel.SaveClientConfig();
            return Task.CompletedTask;
        }

        /// <summary>
        /// UI でリーダーボードを表示する
        /// </summary>
        public void ShowLeaderboardUI()
        {
            AuthAsync().OnSuccess(() =>
            {
                Social.ShowLeaderboardUI();
                // Two frames after the UI opens, a lost authentication means the user signed out
                // from the UI, so the saved flag is cleared.
                TaskHelper.DelayFrame(2)
                    .OnSuccess(() =>
                    {
                        if (!IsAuthenticated)
                        {
                            // ※UIから認証解除された
                            _game.OptionModel.IsSignin = false;
                            _game.OptionModel.SaveClientConfig();
                        }
                    })
                    .FireAndForget();
            })
                .FireAndForget();
        }

        /// <summary>
        /// リーダーボードにスコアを登録する
        /// </summary>
        public Task ReportScoreAsync(string leaderboardID, long score)
        {
            ConditionalDebug.Log("ReportScoreAsync " + leaderboardID + " score=" + score);
            // Reporting is skipped entirely when the user has not opted in.
            if (!IsSignIn)
            {
                return Task.CompletedTask;
            }

            if (string.IsNullOrEmpty(leaderboardID))
            {
                return Task.CompletedTask;
            }
            return AuthAsync().OnSuccessWithTask(() =>
            {
                ConditionalDebug.Log("スコア " + score + " を次の Leaderboard に報告します。" + leaderboardID);
                TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
                // Success and failure both complete tcs; the result is only logged.
                Social.ReportScore(score, leaderboardID, (success) =>
                {
                    ConditionalDebug.Log(success ? "スコア報告は成功しました" : "スコア報告は失敗しました");
                    tcs.TrySetResult(null);
                });
                return tcs.Task;
            });
        }

        public void ReportDungeonResult(IEnumerable<AdventureResult> results)
        {
            foreach (var result in results)
            {
                ReportDungeonResult(result);
            }
        }

        public void ReportDungeonResult(AdventureResult result)
        {
            var dungeon = result.DungeonMaster;
            bool isWin = false;
            // Boosted runs never count. Time-attack dungeons need a Clear, and others accept any
            // result for which IsNormalResult is true.
            if (!result.IsBoosted && ((dungeon.IsTimeAttack && result.ResultType == DungeonResultType.Clear) ||
                (!dungeon.IsTimeAttack && result.ResultType.IsNormalResult())))
            {
                isWin = true;
            }

            if (isWin)
            {
                // ランキングを登録
                var leaderboardId = dungeon.LeaderboardIds.CurrentPlatformId();
                if (!string.IsNullOrEmpty(leaderboardId))
                {
                    int score = 0;
                    // The score unit depends on DungeonType, while the win check above uses
                    // IsTimeAttack.
                    if (dungeon.DungeonType == DungeonType.TimeAttack)
                    {
                        // Android 側はミリ秒単位で登録する
                        if (Application.platform == RuntimePlatform.Android)
                        {
                            // For example, 95 elapsed seconds is reported as 95000 on Android and
                            // as 95 elsewhere.
                            score = result.ElapsedSeconds * 1000;
                        }
                        else
                        {
                            score = result.ElapsedSeconds;
                        }
                    }
                    else
                    {
                        score = result.Score;
                    }
                    // The report is not awaited, so it may still be running after this method
                    // returns.
                    ReportScoreAsync(leaderboardId, score);
                }
            }
            // Achievements depend only on a Clear result, so boosted runs still report them.
            if (result.ResultType == DungeonResultType.Clear)
            {
                // アチーブメントに登録
                var achievementId = dungeon.AchievementIds.CurrentPlatformId();
                if (!string.IsNullOrEmpty(achievementId))
                {
                    ReportProgressAsync(achievementId);
                }
            }
        }

        /// <summary>
        /// UI でアチーブメントを表示する
        /// </summary>
        public void ShowAchievementsUI()
        {
            AuthAsync().OnSuccess(() =>
            {
                Social.ShowAchievementsUI();
                TaskHelper.DelayFrame(2)
                    .OnSuccess(() =>
                    {
                        if (!IsAuthenticated)
                        {
                            // ※UIから認証解除された
                            _game.OptionModel.IsSignin = false;
                            _game.OptionModel.SaveClientConfig();
                        }
                    })
                    .FireAndForget();
            })
                .FireAndForget();

        }

        /// <summary>
        /// アチーブメントを報告する
        /// </summary>
        public Task ReportProgressAsync(string achievementID)
        {
            if (!IsSignIn)
            {
                return Task.CompletedTask;
            }
            ConditionalDebug.Log("ReportProgressAsync " + achievementID);
            if (string.IsNullOrEmpty(achievementID))
            {
                return Task.CompletedTask;
            }
            return AuthAsync().OnSuccessWithTask(() =>
            {
                ConditionalDebug.Log("アチーブメント" + achievementID + " を送信します。");
                TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
                // A progress of 100 reports the achievement as fully unlocked.
                Social.ReportProgress(achievementID, 100.0f, (success) =>
                {
                    ConditionalDebug.Log(success ? "アチーブメント報告は成功しました" : "アチーブメント報告は失敗しました");
                    tcs.TrySetResult(null);
                });
                return tcs.Task;
            });
        }
    }
}
