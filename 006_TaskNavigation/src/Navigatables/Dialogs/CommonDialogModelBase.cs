/*
 * Holds the title, description, mode, alignment and button labels that a common dialog reads;
 * subclasses set them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TaskNavigation.Navigatables.Dialogs
{
    public abstract class CommonDialogModelBase : ICommonDialogModelBase
    {
        protected string[] _buttonLabels;

        public string Title { get; protected set; }
        public string Description { get; protected set; }
        public CommonDialogMode Mode { get; protected set; }
        public TextAlignment Alignment { get; protected set; }

        protected CommonDialogModelBase(string title, string description, CommonDialogMode mode, IEnumerable<string> buttonLabels, TextAlignment alignment)
        {
            Title = title;
            Description = description;
            Mode = mode;
            // Copied to an array, so later changes to the passed sequence have no effect; null
            // stays null.
            _buttonLabels = buttonLabels?.ToArray();
            Alignment = alignment;
        }

        public string GetLabel(int index)
        {
            // Missing labels give null, which the dialog replaces with its default label.
            if (_buttonLabels == null || index >= _buttonLabels.Length)
                return null;

            return _buttonLabels[index];
        }
    }
}
