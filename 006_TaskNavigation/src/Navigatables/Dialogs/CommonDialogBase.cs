/*
 * Fills in a dialog from an ICommonDialogModelBase. It shows and labels the buttons the model's
 * mode calls for, wires their clicks to Close, writes the title and description, and keeps the
 * description's alignment in step with the model. Subclasses call OnDataContextChangedInternal and
 * may override the default labels and the formatting hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelneLio;
using WelneLio.UI.Controls;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using TaskNavigation.Navigatables;

namespace TaskNavigation.Navigatables.Dialogs
{
    public abstract class CommonDialogBase : ResultDialogBase<bool>
    {
        [SerializeField] private Text _titleText = null;

        private Text TitleText => _titleText;

        [SerializeField] private Text _descriptionText = null;

        /// <summary>
        /// Needs at least three entries, in the order negative, positive, close, because the
        /// properties below index 0, 1 and 2 directly.
        /// </summary>
        [SerializeField] private List<CommonView> _buttons = null;

        protected CommonView NegativeButton => _buttons[0];
        protected CommonView PositiveButton => _buttons[1];
        protected CommonView CloseButton => _buttons[2];

        protected virtual string CloseButtonText => "閉じる";
        protected virtual string NegativeButtonText => "いいえ";
        protected virtual string PositiveButtonText => "はい";

        protected virtual string FormatButtonText(string text) => text;
        protected virtual string FormatTitleText(string text) => text;

        protected void OnDataContextChangedInternal(ICommonDialogModelBase data)
        {
            // Each button's label is its first Text child, inactive ones included; First throws if
            // a button has none.
            var negativeButtonText = NegativeButton.GetComponentsInChildren<Text>(true).First();
            var positiveButtonText = PositiveButton.GetComponentsInChildren<Text>(true).First();
            var closeButtonText = CloseButton.GetComponentsInChildren<Text>(true).First();

            if (data == null)
            {
                // With no model, only the close button is shown, with its default label.
                CloseButton.gameObject.SetActive(true);
                closeButtonText.text = FormatButtonText(CloseButtonText);
                CloseButton.Click.Subscribe(_ => Close());
            }
            else if (data.Mode == CommonDialogMode.Ok)
            {
                CloseButton.gameObject.SetActive(true);
                // A null from GetLabel, as when no labels were given, falls back to the default
                // label.
                closeButtonText.text = FormatButtonText(data.GetLabel(0) ?? CloseButtonText);
                CloseButton.Click.Subscribe(_ => Close());
            }
            else
            {
                // Any mode other than Ok shows two buttons: label 0 goes to the negative button,
                // which closes with false, and label 1 to the positive button, which closes with
                // true.
                NegativeButton.gameObject.SetActive(true);
                negativeButtonText.text = FormatButtonText(data.GetLabel(0) ?? NegativeButtonText);
                NegativeButton.Click.Subscribe(_ => Close(false));

                PositiveButton.gameObject.SetActive(true);
                positiveButtonText.text = FormatButtonText(data.GetLabel(1) ?? PositiveButtonText);
                PositiveButton.Click.Subscribe(_ => Close(true));
            }

            if (data != null)
            {
                if (_titleText != null)
                    _titleText.text = FormatTitleText(data.Title);
                _descriptionText.text = data.Description;
            }
            else if (DataContext != null)
            {
                // With no model, the DataContext's type name becomes the title and its ToString
                // the description.
                if (_titleText != null)
                    _titleText.text = FormatTitleText(DataContext.GetType().Name);
                _descriptionText.text = DataContext.ToString();
            }

            // Alignment is re-applied each time the description's size changes. A null model, or
            // an alignment other than these three, leaves the anchor unchanged.
            DataContextDisposables.Add(
                _descriptionText.OnRectTransformDimensionsChangeAsObservable()
                    .Subscribe(_ =>
                    {
                        switch (data?.Alignment)
                        {
                            case TextAlignment.Left:
                                _descriptionText.alignment = TextAnchor.UpperLeft;
                                break;
                            case TextAlignment.Center:
                                _descriptionText.alignment = TextAnchor.UpperCenter;
                                break;
                            case TextAlignment.Right:
                                _descriptionText.alignment = TextAnchor.UpperRight;
                                break;
                        }
                    })
            );
        }
    }
}
