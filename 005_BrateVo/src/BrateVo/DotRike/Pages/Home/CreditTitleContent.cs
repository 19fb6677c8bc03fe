/*
 * Shows one credit block: a title, its names joined one per line, and a top padding on the layout
 * group. The model has get-only public properties and raises no change events, so the view reads
 * it only when the data context changes and once at start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using CommonView = WelneLio.UI.Controls.CommonView;
using ObservableExtensions = System.ObservableExtensions;

namespace BrateVo.DotRike.Pages.Home
{
    using WelneLio;

    /// <summary>
    /// クレジットのタイトルコンテンツ
    /// </summary>
    [DataContextTypeAttribute(typeof(CreditTitleContentModel))]
    public class CreditTitleContent : CommonView, IDataContextType
    {
        [SerializeField]
        LayoutGroup _layoutGroup;

        [SerializeField()]
        Text _titleText;

        [SerializeField()]
        Text _listText;

        Type IDataContextType.DataContextType => typeof(CreditTitleContentModel);

        /// <summary>
        /// ViewModel
        /// </summary>
        new public CreditTitleContentModel ViewModel => (CreditTitleContentModel)DataContext;

        /// <summary>
        /// 初期化
        /// </summary>
        void OnStart()
        {
            // A null context returns early and leaves the previous block's text in place.
            ObservableExtensions.Subscribe(DataContextChanged, dc =>
            {
                if (ViewModel == null)
                {
                    return;
                }

                SetTitle(ViewModel?.Title);
                SetList(ViewModel?.List);
                SetPadding(ViewModel?.Padding ?? 0);
            });
            // Fills the view from a model that is already present when Start runs.
            if (ViewModel != null)
            {
                SetTitle(ViewModel?.Title);
                SetList(ViewModel?.List);
                SetPadding(ViewModel?.Padding ?? 0);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            this.OnStart();
        }

        /// <summary>
        /// タイトルを設定する
        /// </summary>
        void SetTitle(string value)
        {
            _titleText.text = value;
        }

        /// <summary>
        /// リストを設定する
        /// </summary>
        void SetList(string[] value)
        {
            // Joins the names with newlines so one text component shows one name per line.
            _listText.text = string.Join("\n", value);
        }

        /// <summary>
        /// 上マージンを設定する
        /// </summary>
        void SetPadding(int value)
        {
            // Sets the top padding of the layout group, which puts space above this block.
            _layoutGroup.padding.top = value;
        }
    }

    /// <summary>
    /// クレジットのタイトルコンテンツViewModel
    /// </summary>
    public class CreditTitleContentModel
    {
        /// <summary>
        /// Blocks created without a padding argument get 160.
        /// </summary>
        public CreditTitleContentModel(string title, string[] list, int padding = 160)
        {
            Title = title;
            List = list;
            Padding = padding;
        }

        /// <summary>
        /// タイトル
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// リスト
        /// </summary>
        public string[] List { get; private set; }

        /// <summary>
        /// 上マージン
        /// </summary>
        public int Padding { get; private set; }
    }
}
