/*
 * A general button dialog and its data model. CommonDialog loads its view under the name
 * "CommonDialog" through the base class's generic factory, and when its DataContext changes it
 * hands it on cast as a CommonDialogModel; CreateCommonDialogModel builds that model from title,
 * description, mode, button labels and text alignment.
 */
using System.Collections.Generic;
using WelneLio.Resource;
using WelneLio.UI.Controls;
using System.Threading.Tasks;
using UnityEngine;

namespace TaskNavigation.Navigatables.Dialogs
{
    /// <summary>
    /// 汎用ボタン型ダイアログです。
    /// </summary>

    public class CommonDialog : CommonDialogBase
    {
        protected override void OnDataContextChanged()
        {
            base.OnDataContextChanged();

            // The as-cast yields null when the DataContext is some other type, and that null is
            // passed on unchanged.
            var dataContext = DataContext as CommonDialogModel;
            OnDataContextChangedInternal(dataContext);
        }

        internal static Task<CommonDialog> CreateAsync(GameObject parent, bool canCloseExternally, IResourceProvider provider)
        {
            return CreateAsync<CommonDialog>(parent, "CommonDialog", canCloseExternally, provider);
        }

        public static CommonDialogModel CreateCommonDialogModel(string title, string description,
            CommonDialogMode mode, IEnumerable<string> buttonLabels, TextAlignment alignment)
        {
            return new CommonDialogModel(title, description, mode, buttonLabels, alignment);
        }
    }


    /// <summary>
    /// 「CommonDialog」のDataContextへ割り当てられるモデルです。
    /// </summary>
    public class CommonDialogModel : CommonDialogModelBase
    {
        /// <summary>
        /// Adds nothing to the base model and serves as the concrete type the dialog's cast
        /// expects.
        /// </summary>
        public CommonDialogModel(string title, string description, CommonDialogMode mode, IEnumerable<string> buttonLabels, TextAlignment alignment) :
            base(title, description, mode, buttonLabels, alignment)
        {

        }
    }
}
