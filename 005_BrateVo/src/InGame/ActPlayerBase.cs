using System.Linq;
using WelneLio;
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// プレイヤーのアクションの基底。
    /// </summary>
    public abstract class ActPlayerBase : Act
    {
        /// <summary>
        /// 初期化する。
        /// </summary>
        /// <param name="player">対象プレイヤー。</param>
        public ActPlayerBase(Player player)
            : base(player)
        {
            Player = player;
        }

        /// <summary>
        /// 対象プレイヤー。
        /// </summary>
        protected Player Player { get; private set; }

        /// <summary>
        /// A finished player act changes the run, so it is saved unless a subclass says not.
        /// </summary>
        public override bool ShouldSaveInterruptionData
        {
            get { return true; }
        }

        /// <summary>
        /// プレイヤー向けの行動記録に変換する（既定では記録しない）。
        /// </summary>
        public virtual PlayerActRecord ToPlayerActRecord()
        {
            return PlayerActRecord.Discard;
        }

        /// <summary>
        /// Picks up the item at the player's feet: gold goes to the purse, other items into the
        /// bag when there is room; with a full bag the item stays and a message says so.
        /// </summary>
        protected void TakeFieldItem(FieldItemContentModel fieldItem, MainSystem sys)
        {
            var item = fieldItem.Item;
            if (!Player.CanAddItem(item))
            {
                sys.Message(string.Format(TermDefinition.DungeonPage.BaggageIsFull, Player.Name));
                return;
            }

            sys.RemoveFieldItem(fieldItem);
            sys.AddPlayerItem(item);
            if (item.IsGold)
            {
                sys.Message(string.Format(TermDefinition.DungeonPage.PickUpGoldFormat, item.Value.ToSeparateString()));
            }
            else
            {
                sys.Message(string.Format(TermDefinition.DungeonPage.PickUpItemFormat, MessageManager.MessageItemName(item)));
            }
        }

        /// <summary>
        /// Identifies an unidentified item once its effect has shown what it is, together with
        /// the player's items of the same kind, and logs "old name was true name". oldTrueName,
        /// when given, is the true name to show (a wand's name before this use changed it).
        /// </summary>
        protected void RevealUnidentifiedItem(DungeonItem item, ItemIdentificationState state, string oldTrueName, MainSystem sys)
        {
            var oldName = MessageManager.MessageItemName(item);
            Player.IdentifyItemDirectly(item);
            if (state != ItemIdentificationState.Identified)
            {
                Player.IdentifyItemIndirectlyByMasterId(item.MasterId);
            }
            var trueName = oldTrueName ?? item.TrueName;
            sys.Message(string.Format(TermDefinition.DungeonPage.IdentifyMessageFormat, oldName, trueName));
        }
    }
}
