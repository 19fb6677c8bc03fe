using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using BrateVo.DotRike.Game;
using BrateVo.DotRike.Pages;
using TaskNavigation.Navigatables.Dialogs;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Plays the helps (each explains a screen the first time it is seen) and the tips that the
    /// player may choose never to see again. What was seen is kept as read tips of no dungeon (0).
    /// </summary>
    public class HelpManager
    {
        const int NoDungeon = 0;

        readonly GameModel _game;
        readonly DialogGroup _dialogGroup;
        readonly DialogModelFactory _dialogModelFactory;

        public HelpManager(GameModel game, DialogGroup dialogGroup, DialogModelFactory dialogModelFactory)
        {
            _game = game;
            _dialogGroup = dialogGroup;
            _dialogModelFactory = dialogModelFactory;
        }

        /// <summary>
        /// The help is in the masters and was not played yet.
        /// </summary>
        public bool ExistsHelp(int helpId)
        {
            return _game.Masters.GetHelp(helpId) != null && _game.ReadTipsModel.IsUnread(NoDungeon, helpId);
        }

        /// <summary>
        /// Plays the help if it was not played yet, in the given dialog group (default: the main one).
        /// </summary>
        public Task PlayHelpAsync(int helpId, DialogGroup dialogGroup = null)
        {
            return ExistsHelp(helpId) ? ForcePlayHelpAsync(helpId, dialogGroup) : Task.CompletedTask;
        }

        public Task PlayHelpAsync(HelpType helpType)
        {
            return PlayHelpAsync((int)helpType);
        }

        /// <summary>
        /// Plays the help again even if it was played (the help button of a screen).
        /// </summary>
        public Task ForcePlayHelpAsync(int helpId, DialogGroup dialogGroup = null)
        {
            var help = _game.Masters.GetHelp(helpId);
            if (help == null) return Task.CompletedTask;
            _game.ReadTipsModel.SetTipsAsRead(NoDungeon, helpId);
            return (dialogGroup ?? _dialogGroup).ShowAsync(help.Memo);
        }

        /// <summary>
        /// Shows the tips unless the player chose not to see them again (which the dialog offers);
        /// true to go on, false when the player declined (only a cancellable one).
        /// </summary>
        public Task<bool> PlaySuppressibleTipsAsync(int tipsId, bool isCancellable)
        {
            var tips = _game.Masters.GetTips(tipsId);
            if (tips == null || !_game.ReadTipsModel.IsUnread(NoDungeon, tipsId)) return Task.FromResult(true);
            var dm = _dialogModelFactory.CreateDungeonTips(tips, true, isCancellable);
            return _dialogGroup.ShowAsync<bool>(dm).OnSuccess(result =>
            {
                if (dm.IsSuppressed) _game.ReadTipsModel.SetTipsAsRead(NoDungeon, tipsId);
                return result;
            });
        }
    }
}
