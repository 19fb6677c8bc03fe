using GeneratedCommon.Data;

namespace BrateVo.DotRike.Pages.Dungeon
{
    /// <summary>
    /// One tip. A suppressible tip offers "do not show again", which the caller reads from
    /// IsSuppressed after the dialog closes; a cancellable one can be declined.
    /// </summary>
    public class DungeonTipsDialogModel : BindableBase
    {
        /// <summary>
        /// A tip found in the dungeon: neither suppressible nor cancellable.
        /// </summary>
        public DungeonTipsDialogModel(TipsMaster master)
            : this(master, false, false)
        {
        }

        public DungeonTipsDialogModel(TipsMaster master, bool isSuppressible, bool isCancellable)
        {
            Master = master;
            IsSuppressible = isSuppressible;
            IsCancellable = isCancellable;
        }

        public TipsMaster Master { get; private set; }

        public bool IsSuppressible { get; private set; }

        public bool IsCancellable { get; private set; }

        public bool IsSuppressed { get; set; }

        /// <summary>
        /// Each tip is drawn as one picture named after its id.
        /// </summary>
        public string ImagePath => $"Images/Tips/tips_{Master.Id}";
    }
}
