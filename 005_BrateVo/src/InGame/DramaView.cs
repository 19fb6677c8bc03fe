/*
 * Plays a drama inside a UI panel. A libretto is turned into a Drama sized to this RectTransform,
 * then played by a DramaPlayer whose scene is bound to the serialized SceneView. Whenever the
 * player waits for input, OnWait returns a task that completes on one of three things: a click on
 * an offered element, a page-advance click or gamepad button, or at once if no input source
 * exists. An optional skip control cancels playback through a token merged with the caller's.
 * Subscriptions for each wait and each play are gathered in CompositeDisposables and disposed when
 * the matching task ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

using BrateVo.DotRike;
using ResourceModel = BrateVo.DotRike.ResourceModel;
using BrateVo.Drama;
using BrateVo.Drama.ViewModels;
using BrateVo.Drama.Views.Unity;
using BrateVo.Drama.Player;

using WelneLio;
using WelneLio.Audio;
using GeneratedCommon.Tasks;
using UniRx.Triggers;
using UniRx;

namespace InGame
{
    public class DramaView : MonoBehaviour
    {
        [SerializeField]
        SceneView _sceneView;

        [SerializeField]
        ElementViewSource _elementViewSource;

        [SerializeField]
        ObservableEventTrigger _eventTrigger;

        BrateVo.DotRike.UI.CommonButton _skipButton;

        /// <summary>
        /// Sets the factory once, so every element view the scene creates comes from
        /// _elementViewSource.
        /// </summary>
        void Awake()
        {
            _sceneView.ElementViewFactory = _elementViewSource;
        }


        /// <summary>
        /// Builds the skip button from a UI prefab under parent. Anchors and pivot are all set to
        /// the same top-right point, so the button stays in that corner whatever the parent's size.
        /// </summary>
        public static BrateVo.DotRike.UI.CommonButton CreateSkipButton(GameObject parent)
        {
            var prefab = UnityUtils.CreateUIView("Prefabs/Drama/DramaSkipButton", parent);
            var result = prefab.GetComponent<BrateVo.DotRike.UI.CommonButton>();

            var rt = result.GetComponent<RectTransform>();
            var p = UnityUtils.GetAnchorPosition(UnityUtils.RectAnchor.TopRight);
            rt.anchorMin = p;
            rt.anchorMax = p;
            rt.pivot = p;
            rt.anchoredPosition += new Vector2(0f, 0f);

            result.Label = TermDefinition.DramaView.Skip;
            return result;
        }

        public Task Play(string title, DramaLibretto libretto, GameSettingMasterDrama setting, WelneLio.Resource.IResourceProvider rp, AudioPlayer audioPlayer, GamePadController gamePad, bool isSkipEnable, CancellationToken ct)
        {
            var rt = GetComponent<RectTransform>();
            // Width and height are the panel's rect size truncated to whole units; for example,
            // 1280.6 by 720.2 becomes 1280 by 720.
            Drama drama = libretto.ToGeneralDrama(title, (int)rt.rect.size.x, (int)rt.rect.size.y, setting);
            return Play(drama, rp, audioPlayer, gamePad, isSkipEnable, ct);
        }

        public Task Play(Drama drama, WelneLio.Resource.IResourceProvider rp, AudioPlayer audioPlayer, GamePadController gamePad, bool isSkipEnable, CancellationToken ct)
        {
            // Each call builds a fresh Scene, state manager and player; only the serialized views
            // and the _skipButton field carry over between plays.
            var scene = new Scene();
            var elementStateManager = new ElementStateManager(_sceneView);
            var dramaPlayer = new BrateVo.Drama.Player.DramaPlayer(scene, audioPlayer, elementStateManager);

            _elementViewSource.ResourceProvider = rp;

            _sceneView.ResourceProvider = rp;
            _sceneView.Scene = dramaPlayer.Scene;

            System.Reactive.Disposables.CompositeDisposable compositeDisposable = new System.Reactive.Disposables.CompositeDisposable();
            // The wait handler stays registered for the whole play and is released with the other
            // subscriptions when playback ends.
            compositeDisposable.Add(
                dramaPlayer.Waiting.SetHandler((elements, ctx) => OnWait(elements, audioPlayer, gamePad, ctx)));

            if (isSkipEnable) {
                _skipButton = CreateSkipButton(gameObject);
                // Skipping goes through a local source. Merging its token with ct lets either the
                // caller or the skip control end playback.
                CancellationTokenSource cts = new CancellationTokenSource();

                // With a gamepad, the Start button is bound to the skip button; without one, only
                // clicks on the button skip.
                if (gamePad != null) {
                    gamePad.ClickButtonDown(GamePadController.ButtonType.Start, _skipButton, compositeDisposable, () => {
                        cts.Cancel();
                    });
                }
                else {
                    compositeDisposable.Add(_skipButton.Click.Subscribe(_ => {
                        cts.Cancel();
                    }));
                }

                ct = ct.Merge(cts.Token).Token;
            }

            // ContinueWith runs whether playback finished, faulted or was cancelled, so
            // subscriptions are released in every case. The returned task is the continuation,
            // which completes normally even after a cancel.
            return dramaPlayer.PlayAsync(drama, ct).ContinueWith(_ => {
                compositeDisposable.Dispose();
            });
        }

        /// <summary>
        /// Returns the element the player picked, or null for a plain page advance.
        /// </summary>
        Task<Element> OnWait(IEnumerable<Element> elements, AudioPlayer audioPlayer, GamePadController gamePad, CancellationToken ct)
        {
            System.Reactive.Disposables.CompositeDisposable compositeDisposable = new System.Reactive.Disposables.CompositeDisposable();

            TaskCompletionSource<Element> tcs = new TaskCompletionSource<Element>();

            if (elements.Any()) {
                // Only views whose element is in the offered set get a click trigger.
                IEnumerable<IElementView> elementViews = _sceneView.ElementViews.Where(x => elements.Contains(x.Element));

                foreach (var view in elementViews) {
                    var trigger = view.GameObject.AddComponent<ObservableEventTrigger>();
                    if (trigger == null) {
                        continue;
                    }

                    // The first click removes its trigger and completes the task with that view's
                    // element.
                    compositeDisposable.Add(trigger.OnPointerClickAsObservable().Subscribe(e => {
                        Destroy(trigger);
                        tcs.SetResult(view.Element);
                    }));
                }

                compositeDisposable.Add(ct.Register(() => {
                    tcs.SetCanceled();
                }));
            }
            else if (_eventTrigger != null) {
                // Page advance happens on any click on _eventTrigger or a press of gamepad button
                // 0 or 1. It plays the page-send sound and completes with null.
                Action onSkip = () => {
                    audioPlayer.Play(ResourceModel.SoundEffects.DramaPageSend);
                    tcs.SetResult(null);
                };

                compositeDisposable.Add(_eventTrigger.OnPointerClickAsObservable().Subscribe(onSkip));

                if (gamePad != null) {
                    compositeDisposable.Add(gamePad.ButtonDowns[0].Subscribe(onSkip));
                    compositeDisposable.Add(gamePad.ButtonDowns[1].Subscribe(onSkip));
                }

                compositeDisposable.Add(ct.Register(() => {
                    tcs.SetCanceled();
                }));
            }
            else {
                // With no input source, the wait completes at once with null, and the player goes
                // on without input.
                tcs.SetResult(null);

                compositeDisposable.Add(ct.Register(() => {
                    tcs.SetCanceled();
                }));
            }

            // Disposing in the continuation detaches every trigger and button subscription made
            // for this wait before the result is passed on.
            return tcs.Task.ContinueWith(t => {
                compositeDisposable.Dispose();
                return t.Result;
            });
        }
    }
}
