using System.Linq;
using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages
{
    /// <summary>
    /// A document of headers, paragraphs and link buttons, in the order of its items.
    /// </summary>
    public class HowToPlayDialogModel : BindableBase
    {
        public HowToPlayDialogModel(string title, DocumentItem[] items)
        {
            Title = title;
            // Headers are bold; a blank line separates the blocks.
            Text = string.Join("\n\n", items.Select(x =>
                x is DocumentItemHeader h ? "<b>" + h.Text + "</b>" :
                x is DocumentItemText t ? t.Text : null).Where(x => x != null));
            UrlButtons = items.OfType<DocumentItemOpenUrlButton>().ToArray();
        }

        public string Title { get; private set; }

        public string Text { get; private set; }

        public DocumentItemOpenUrlButton[] UrlButtons { get; private set; }
    }
}
