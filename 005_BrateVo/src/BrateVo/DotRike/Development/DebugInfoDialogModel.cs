/*
 * Backs the developer settings. The five overlay switches read and write the shared
 * DebugInfoViewModel and raise PropertyChanged so bound controls follow. InfoText gathers version,
 * build, device and master details. Most saved-game changes go through Edit, which skips them when
 * no saved game is loaded and otherwise applies them and saves at once. Gold, tickets, medals,
 * characters, dungeons and the ad banner are changed through GameModel's child models instead.
 */
using System;
using System.ComponentModel;
using System.Linq;
using GeneratedCommon.Data;
using BrateVo.DotRike.Game;

namespace BrateVo.DotRike.Development
{
    /// <summary>
    /// The developer settings: the overlay switches of DebugInfoViewModel, and edits of the saved
    /// game that are written at once.
    /// </summary>
    public class DebugInfoDialogModel : BindableBase
    {
        readonly GameModel _game;
        readonly DebugInfoViewModel _debugInfo;

        public DebugInfoDialogModel(GameModel game, DebugInfoViewModel debugInfo)
        {
            _game = game;
            _debugInfo = debugInfo;
        }

        public bool IsDebug
        {
            get { return _debugInfo.IsDebug; }
            // The value is kept in DebugInfoViewModel, not here; the event is raised on every set,
            // even when the value is unchanged.
            set { _debugInfo.IsDebug = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsDebug))); }
        }

        public bool IsFps
        {
            get { return _debugInfo.IsFps; }
            set { _debugInfo.IsFps = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsFps))); }
        }

        public bool IsMemoryUsage
        {
            get { return _debugInfo.IsMemoryUsage; }
            set { _debugInfo.IsMemoryUsage = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsMemoryUsage))); }
        }

        public bool IsBuildNumber
        {
            get { return _debugInfo.IsBuildNumber; }
            set { _debugInfo.IsBuildNumber = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsBuildNumber))); }
        }

        public bool ShowLog
        {
            get { return _debugInfo.ShowLog; }
            set { _debugInfo.ShowLog = value; OnPropertyChanged(new PropertyChangedEventArgs(nameof(ShowLog))); }
        }

        /// <summary>
        /// Computed on each read, one "Label: value" line per entry in this order, so it always
        /// shows the current master version.
        /// </summary>
        public string InfoText => string.Join("\n",
            "Version: " + UnityEngine.Application.version,
            "Build: " + BuildNumber.GetBuildNumber(),
            "Device: " + UnityEngine.SystemInfo.deviceModel,
            "OS: " + UnityEngine.SystemInfo.operatingSystem,
            "Master: " + _game.MasterVersion);

        /// <summary>
        /// Read anew on each use, so Edit acts on whatever saved game GameModel holds at that
        /// moment.
        /// </summary>
        SyncResult Data => _game.SyncResult;

        /// <summary>
        /// A negative value takes at most what the player has.
        /// </summary>
        public void AddGold(int value)
        {
            var items = _game.ItemModel;
            // Spending is capped at the gold held: with 30 gold, AddGold(-50) spends Math.Min(50,
            // 30) = 30, so the balance ends at 0 rather than below.
            if (value >= 0) items.AddGold(value);
            else items.SpendGold(Math.Min(-value, items.Gold.Item));
        }

        public void AddExpeditionTicket(int value)
        {
            var expeditions = _game.ExpeditionModel;
            // A single signed call handles both directions; the lower bound means that with 3
            // tickets a value of -5 becomes Math.Max(-5, -3) = -3, removing at most the tickets
            // held.
            expeditions.AddTicket(Math.Max(value, -expeditions.ExpeditionTicket.Item));
        }

        public void AddMedal(int value)
        {
            var items = _game.ItemModel;
            // Same cap as gold: a negative value spends at most the medals held.
            if (value >= 0) items.AddMedal(value);
            else items.SpendMedal(Math.Min(-value, items.Medal.Item));
        }

        public void DeleteSavedata() => _game.DeleteSyncResult();

        public void ClearCompleteInstantlyLog() => Edit(x => x.ExpeditionCompleteInstantlyLog = null);

        public void ResetReadDramas() => Edit(x => x.ReadDramas = new ReadDrama[0]);

        public void ResetReadTips() => Edit(x => x.ReadTips = new ReadTips[0]);

        /// <summary>
        /// The ranking lives in its own storage, not in the saved game, so it is reset directly and
        /// works even with no saved game.
        /// </summary>
        public void ResetRanking() => _game.DungeonModel.RankingStorage.Reset(new Ranking(new RankingItem[0]));

        /// <summary>
        /// Back to the settings of a first start: full volume, no language chosen, all else off.
        /// </summary>
        public void ResetClientConfig()
        {
            var option = _game.OptionModel;
            // The chained assignment sets all three volumes to 1.
            option.BgmVolume = option.SeVolume = option.VoiceVolume = 1;
            option.LanguageCode = LanguageCode.Undefined;
            option.IsSignin = option.UsePushNotifications = option.IsLeftHanded = option.IsDashModeDisabled = option.DefaultIsAutoDash = false;
            // Options are written through SaveClientConfig, apart from the saved game.
            option.SaveClientConfig();
        }

        public void ResetOpening() => Edit(x => x.IsOpeningRead = false);

        public void ResetEndingUnread() => Edit(x => x.IsEndingRead = false);

        public void ResetAll()
        {
            // Ranking and options do not depend on a loaded saved game, so they are reset first;
            // the saved game is deleted last.
            ResetRanking();
            ResetClientConfig();
            DeleteSavedata();
        }

        public void ResetTimeAttack() => Edit(x => x.IsAchievedTimeAttack = false);

        /// <summary>
        /// Every monster of the gallery beaten once, and with withCrystal its crystal dropped once.
        /// </summary>
        public void UnlockAllEnemyAchievements(bool withCrystal) => Edit(x =>
            x.GalleryAchievements = x.GalleryAchievements.EmptyIfNull().Where(a => !(a is GalleryAchievementEnemy))
                .Concat(_game.Masters.Galleries.OfType<GalleryMasterEnemy>().SelectMany(g => g.EnemyMasterIds
                    .Select(id => (GalleryAchievement)new GalleryAchievementEnemy(g.Id, id, 1, withCrystal ? 1 : 0))))
                .ToArray());

        /// <summary>
        /// Keeps every gallery achievement that is not an enemy one; the others stay in their
        /// order.
        /// </summary>
        public void LockAllEnemyAchievements() => Edit(x =>
            x.GalleryAchievements = x.GalleryAchievements.EmptyIfNull().Where(a => !(a is GalleryAchievementEnemy)).ToArray());

        public void UnlockCharacter(int characterMasterId) => _game.CharacterModel.Unlock(characterMasterId);

        public void UnlockAllDungeons()
        {
            // DungeonModel.Unlock saves after each call, so the saved game is written once per
            // dungeon.
            foreach (var dungeon in _game.Masters.Dungeon.Items) _game.DungeonModel.Unlock(dungeon.Id);
        }

        public void UnopenedAllGifts() => Edit(x =>
        {
            // Empty id lists and a default DateTimeOffset for the daily gift make every gift count
            // as unopened.
            x.OpenedOneTimeGiftIds = new Id[0];
            x.OpenedGalleryGiftIds = new Id[0];
            x.OpenedDailyGiftDateTime = default(DateTimeOffset);
        });

        public void UnopenedDungeonRewards() => Edit(x => x.OpenedDungeonRewardGiftIds = new Id[0]);

        public void HideAdBanner() => _game.HomeModel.UnlockHideAdBanner();

        public void ResetTrophy() => Edit(x => x.IsAcquiredTrophy = false);

        public void NotPurchasedBoostItem() => Edit(x => x.PurchasedBoostItem = false);

        public void ResetWatchedAd() => Edit(x => x.AdWatchedDateTimes = new AdWatchedDateTime[0]);

        /// <summary>
        /// Changes the saved game and writes it; with no saved game there is nothing to change.
        /// </summary>
        void Edit(Action<SyncResult> edit)
        {
            // Returning early keeps the edit from touching a missing saved game; the save that
            // follows writes the change at once.
            if (Data == null) return;
            edit(Data);
            _game.SaveSyncResult();
        }
    }
}
