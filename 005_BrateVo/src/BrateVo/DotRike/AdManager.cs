/*
 * Decides whether and how a rewarded video ad is shown, and drives the banner through
 * AdController. ShowMovieRewardAsync checks, in order, for a missing controller, no network and no
 * ready ad, and only then starts a coroutine that plays the ad behind the loading overlay with
 * game audio muted. The task's bool is the reward outcome, and any error or skip dialog is shown
 * after that result has been handed back.
 */
using System;
using System.Collections;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Pages;
using SystemAsync;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.Purchasing;
using AdRequest = GoogleMobileAds.Api.AdRequest;
using Debug = UnityEngine.Debug;
using Screen = UnityEngine.Screen;
using RawImage = UnityEngine.UI.RawImage;


/// <summary>
/// 広告の表示制御を行うクラス
/// </summary>
namespace BrateVo.DotRike
{
    public class AdManager
    {
        private HomeModel _homeModel;
        private AdController _adController;
        private DialogGroup _dialogGroup;
        private ILoading _loading;

        public AdManager(GameModel game, AdController adController, DialogGroup dialogGroup, ILoading loading)
        {
            _homeModel = game.HomeModel;
            _adController = adController;
            _dialogGroup = dialogGroup;
            _loading = loading;
        }

        public Task<bool> ShowMovieRewardAsync(string soldOutMessage, CancellationToken ct)
        {
            if (_adController == null)
            {
                // With no AdController the task completes as true immediately, and nothing is
                // shown.
                return Task.FromResult(true);
            }
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return _dialogGroup.ShowAsync(TermDefinition.Common.Error, TermDefinition.AdManager.NetworkNotReachable)
                    .ThenWithTask(_ => Task.FromResult(false));
            }
            if (!_adController.IsMovieRewardReady)
            {
                // When no ad is ready, the sold-out dialog is shown and the task still resolves
                // true once it closes; only the offline branch resolves false.
                return _dialogGroup.ShowAsync(soldOutMessage)
                    .ThenWithTask(_ => Task.FromResult(true));
            }
            return TaskHelper.StartCoroutine<bool>(c => ShowMovieRewardIterator(c, ct));
        }

        private IEnumerator ShowMovieRewardIterator(Action<bool> setResult, CancellationToken ct)
        {
            var t = _adController.ShowMovieRewardAsync(ct);
            // Audio is muted while the ad plays and is restored to the saved volume once the
            // loading overlay stops waiting on t.
            float volume = AudioListener.volume;
            AudioListener.volume = 0;
            yield return _loading.LoadingOn(_ => t, CancellationToken.None);
            AudioListener.volume = volume;
            // A faulted task counts as false, and t.Result is read only when t has not faulted.
            bool result = !t.IsFaulted && t.Result;
            // The result is passed to setResult before any error dialog, so the caller is not held
            // until that dialog closes.
            setResult(result);
            if (result)
            {
                yield break;
            }
            // A plain false result shows the play-error message, while a fault shows the skip
            // message instead.
            if (!t.IsFaulted)
            {
                yield return _dialogGroup.ShowAsync(
                    TermDefinition.Common.Error,
                    TermDefinition.Common.PlayAdvertisingMovieErrorMessage
                );
            }
            else
            {
                yield return _dialogGroup.ShowAsync(string.Format(TermDefinition.Common.SkipAdvertisingMovieMessage));
            }
        }

        public void ShowAdBanner()
        {
            // The home model's HideAdBanner flag stops the banner from being shown, but hiding is
            // never blocked by it.
            if (_adController != null && !_homeModel.HideAdBanner.Item)
            {
                _adController.ShowAdMobBanner();
            }
        }

        public void HideAdBanner()
        {
            if (_adController != null)
            {
                _adController.HideAdMobBanner();
            }
        }
    }
}
