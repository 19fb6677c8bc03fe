/*
 * Shows the credit blocks in a list and fades the title in. It then scrolls the list from top to
 * bottom in a coroutine with an eased speed. In automatic mode the close button stays hidden, and
 * after scrolling the dialog waits and closes itself. Otherwise the close button is shown, B
 * closes, and the first drag on the scroll rect stops the automatic scrolling.
 */
using System;
using System.Collections;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using BrateVo.DotRike.UI;
using CanvasGroup = UnityEngine.CanvasGroup;
using CommonButton = BrateVo.DotRike.UI.CommonButton;

namespace BrateVo.DotRike.Pages.Home
{
    using Dialog;
    using GeneratedCommon.Tasks;
    using WelneLio;
    using WelneLio.ComponentModel;
    using WelneLio.Timeline;
    using WelneLio.UI.Controls;
    using ResourceModel;
    using TaskNavigation.Navigatables.Dialogs;

    /// <summary>
    /// クレジット用ダイアログ
    /// </summary>
    [DataContextTypeAttribute(typeof(CreditTitleDialogModel))]
    public class CreditTitleDialog : DialogBase, IDataContextType
    {
        [SerializeField]
        CanvasGroup _titleCanvasGroup;

        [SerializeField]
        ListView _contentListView;

        [SerializeField]
        OcScrollRect _scrollRect;

        [SerializeField]
        CommonButton _closeButton;

        Type IDataContextType.DataContextType => typeof(CreditTitleDialogModel);

        /// <summary>
        /// ViewModel
        /// </summary>
        new public CreditTitleDialogModel ViewModel => (CreditTitleDialogModel)DataContext;

        /// <summary>
        /// 初期化
        /// </summary>
        void OnStart()
        {
            ObservableExtensions.Subscribe(DataContextChanged, dc =>
            {
                if (ViewModel == null)
                {
                    return;
                }

                SetBindingThis(ViewModel);
            });
            // No property name is handled, so source property changes have no effect on this view.
            ObservableExtensions.Subscribe(this.SourcePropertyChangedEvent, value =>
            {
                switch (value.EventArgs.PropertyName)
                {
                    default: break;
                }
            });
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();

            // The button stays hidden until SetBindingThis decides from IsAutomaticOnly whether to
            // show it.
            _closeButton.Label = "Close";
            _closeButton.Sound = SoundEffects.SystemCancel;
            _closeButton.gameObject.SetActive(false);
            var pad = this.GetDataBagValue<GamePadController>();
            // This binding uses Disposables rather than DataContextDisposables, so it is made once
            // per dialog, not once per data context.
            pad.ClickButtonDown(GamePadController.ButtonType.B, _closeButton, Disposables, () =>
            {
                Close();
            }, true);

            this.OnStart();
        }

        void SetBindingThis(CreditTitleDialogModel value)
        {
            ((BindingTarget)_contentListView).DataContext = value.ContentModels;

            // Cancelling this source ends the scroll loop; the drag subscription below cancels it
            // as well.
            var cts = NavigationToken.ToCancellationTokenSourceOneWay();
            _closeButton.gameObject.SetActive(!value.IsAutomaticOnly);

            if (!value.IsAutomaticOnly)
            {
                // In manual mode, the first drag hands the scrolling to the user by ending the
                // loop.
                DataContextDisposables.Add(_scrollRect.BeginDrag.Subscribe(_ =>
                {
                    cts.Cancel();
                }));
            }

            // The coroutine is started and not awaited, so binding returns at once.
            TaskHelper.StartCoroutine(ScrollListIterator(cts.Token, value.IsAutomaticOnly), null).FireAndForget();
        }

        IEnumerator ScrollListIterator(CancellationToken ct, bool isAutomaticOnly)
        {
            // The scroll rate formula uses the list's height. For example, a height of 4000 gives
            // dec = 80 / 4000 = 0.02.
            var height = _contentListView.GetComponent<RectTransform>().sizeDelta.y;
            var dec = 80 / height;
            // Waits for the title fade to finish before scrolling starts.
            yield return _titleCanvasGroup.FadeAsync(1, 2);
            // In the scroll rect's normalized vertical position, 1 is the top and 0 the bottom.
            var pos = 1.0f;
            while (!ct.IsCancellationRequested)
            {
                _scrollRect.verticalNormalizedPosition = pos;
                // The rate per second is the smallest of 0.03, a start ramp and an end ramp. At
                // pos 1 the start ramp is 0.01, so scrolling begins slowly. With dec = 0.02 and
                // pos = 0.01, the end ramp is 0.01 + 0.0001 / 0.02 = 0.015, so it slows near the
                // bottom. In between, the 0.03 cap usually decides.
                var start = 0.01f + (1 - Mathf.Pow(pos, 6));
                var end = 0.01f + Mathf.Pow(pos, 2) / dec;
                pos -= Time.deltaTime * Mathf.Min(new float[] { 0.03f, start, end });
                // Stops once the position passes the bottom; the last assigned position is not
                // below 0.
                if (pos < 0.0f)
                {
                    break;
                }
                yield return null;
            }
            // In automatic mode the wait and close also run when the loop ended through
            // cancellation.
            if (isAutomaticOnly)
            {
                yield return TaskHelper.Delay(3, this);
                Close();
            }
        }
    }

    /// <summary>
    /// CreditDialogのViewModel
    /// </summary>
    public class CreditTitleDialogModel : DisposeOnDetachingBindableBase
    {
        /// <summary>
        /// クレジットのコンテンツの一覧
        /// </summary>
        public CreditTitleContentModel[] ContentModels = new CreditTitleContentModel[]
        {
            new CreditTitleContentModel(
                "Main Programmer",
                new string[]
                {
                    "Alex Sample",
                }),
            new CreditTitleContentModel(
                "Programmers",
                new string[]
                {
                    "Blair Sample",
                    "Casey Sample",
                    "Drew Sample",
                    "Emery Sample",
                }),
            new CreditTitleContentModel(
                "Dotter(PixelArt)",
                new string[]
                {
                    "Finley Sample",
                },
                300),
            new CreditTitleContentModel(
                "Character Designer",
                new string[]
                {
                    "Gale",
                }),
            new CreditTitleContentModel(
                "Assistant Map Designer",
                new string[]
                {
                    "Harper Sample",
                }),
            new CreditTitleContentModel(
                "Technical Artist",
                new string[]
                {
                    "Indigo Sample",
                }),
            new CreditTitleContentModel(
                "Music Composer",
                new string[]
                {
                    "Prof.Jordan",
                },
                300),
            new CreditTitleContentModel(
                "Special Thanks",
                new string[]
                {
                    "Kai Sample",
                },
                300),
            new CreditTitleContentModel(
                "Producer & Director",
                new string[]
                {
                    "Logan Sample",
                },
                540),
            new CreditTitleContentModel(
                "Produced by",
                new string[]
                {
                    "Example Studio, Inc.",
                },
                540),
        };

        /// <summary>
        /// Every instance shows the same fixed credit blocks from the field initializer. Blocks
        /// without a padding argument use 160, and the others use 300 or 540 for more space above
        /// them.
        /// </summary>
        public CreditTitleDialogModel(bool isAutomaticOnly)
        {
            // Decides whether the dialog closes by itself after scrolling, or shows a close button
            // and lets a drag stop the scroll.
            IsAutomaticOnly = isAutomaticOnly;
        }

        /// <summary>
        /// 自動でクレジットが終了するか
        /// </summary>
        public bool IsAutomaticOnly { get; private set; }
    }
}
