using GeneratedCommon.Data;

namespace BrateVo.DotRike.Development
{
    /// <summary>
    /// One row of a debug list: its label and the value it stands for.
    /// </summary>
    public class DebugContentModel : BindableBase
    {
        public DebugContentModel(int index, string text, object obj)
        {
            Index = index;
            Text = text;
            Obj = obj;
        }

        public int Index { get; private set; }

        public string Text { get; private set; }

        public object Obj { get; private set; }
    }
}
