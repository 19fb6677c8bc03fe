/*
 * Base view for the home page that drives its menus as chains of dialogs and reports the user's
 * final choice back to the page logic. Each flow is an IEnumerator coroutine that shows a dialog
 * through the dialog group, waits on it by yielding the task, and branches on the result, often
 * yielding another flow's iterator inline. The Async wrappers hand these iterators to
 * TaskHelper.StartCoroutine so callers get a Task. Outcomes that leave the home page are pushed
 * into shared subjects or a TaskCompletionSource, which the page waits on through the Await
 * methods. Dialog models come from the DialogModelFactory in the data bag, and the Set methods are
 * empty virtual hooks for derived views.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using WelneLio;
using WelneLio.Audio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.DotRike.ResourceModel;
using TaskNavigation.Navigatables.Dialogs;
using UniRx;
using UnityEngine;
using UnityEngine.Analytics;

namespace BrateVo.DotRike.Pages.Home {
    public class HomeViewBase : CommonView, IDialogUser, IDramaConsumer, IAudioConsumer, IComposite {
        /// <summary>
        /// Result codes of the dungeon flow dialogs. Back is the zero value, so a default
        /// DungeonSelectionResult reads as Back.
        /// </summary>
        public enum SelectDungeonNavigationType {
            Back,
            GoForward,
            StoreHouse,
            MyBag,
            CharacterSelection,
        }

        /// <summary>
        /// Result of the puzzle floor selection and dungeon confirmation dialogs. The constructor
        /// defaults floor and level to 1, but default(DungeonSelectionResult) has both at 0 and
        /// NavigationType Back.
        /// </summary>
        public struct DungeonSelectionResult {
            public SelectDungeonNavigationType NavigationType { get; }
            public int FloorNumber { get; }
            public int PlayerLevel { get; }

            public DungeonSelectionResult(SelectDungeonNavigationType navigationType, int floorNumber = 1,
                int playerLevel = 1) {
                this.NavigationType = navigationType;
                this.FloorNumber = floorNumber;
                this.PlayerLevel = playerLevel;
            }
        }

        /// <summary>
        /// Result of the character selection dialog, built only through the three factories because
        /// the setters are private. Close leaves CharacterId at 0, and CharacterSelectionIterator
        /// doesn't read it in that case.
        /// </summary>
        public class CharacterSelectionResult {
            public CharacterSelectionNavigationType NavigationType { get; private set; }
            public int CharacterId { get; private set; }

            public static CharacterSelectionResult Close() => new CharacterSelectionResult {
                NavigationType = CharacterSelectionNavigationType.Back,
            };

            /// <summary>
            /// CharacterSelectionIterator answers a Medal result by opening headgear selection for
            /// CharacterId and then showing character selection again.
            /// </summary>
            public static CharacterSelectionResult MedalShop(int characterId) => new CharacterSelectionResult {
                NavigationType = CharacterSelectionNavigationType.Medal,
                CharacterId = characterId,
            };

            public static CharacterSelectionResult ChangeCharacter(int characterId) {
                return new CharacterSelectionResult {
                    NavigationType = CharacterSelectionNavigationType.Changed,
                    CharacterId = characterId,
                };
            }
        }

        public enum CharacterSelectionNavigationType {
            Back,
            Changed,
            Medal,
        }

        /// <summary>
        /// Shared by the shop, charge shop and medal detail dialogs; each iterator acts only on the
        /// values it checks and ignores the rest.
        /// </summary>
        public enum ShopNavigationType {
            Back,
            MyBag,
            ChargeShop,
            Medal,
        }

        /// <summary>
        /// Carries the parameters for entering a dungeon, pushed by the dungeon selection, replay
        /// selection and option menu flows and read through AwaitClickDungeonButton. A plain
        /// subject keeps no earlier values, so a value pushed while nothing is subscribed is lost.
        /// </summary>
        private Subject<DungeonGroupModelParameter> _dungeonButtonClicked =
            new Subject<DungeonGroupModelParameter>();
        /// <summary>
        /// Completed when the option menu picks BackStartup; TrySetResult keeps a second pick from
        /// throwing.
        /// </summary>
        private TaskCompletionSource<Null> _startUpTcs = new TaskCompletionSource<Null>();
        private TaskCompletionSource<AdventureResult> _dungeonReplayButtonClicked = new TaskCompletionSource<AdventureResult>();
        /// <summary>
        /// Carries each finished expedition result, both from natural completion and from instant
        /// completion after an ad; read through AwaitExpeditionFinished.
        /// </summary>
        private Subject<ExpeditionResult> _expeditionButtonClicked = new Subject<ExpeditionResult>();

        /// <summary>
        /// Empty hook; this class keeps no binding of its own, so subclasses override this and the
        /// setters below to show HomePageModel values.
        /// </summary>
        public virtual void SetBinding(HomePageModel value, CancellationToken ct) {
            
        }

        public virtual void SetIsNewSellingItem(bool value) {
        }

        public virtual void SetIsNewDungeonItem(bool value) {
        }

        public virtual void SetGold(int value) {
        }
        
        public virtual void SetRemainingTime(TimeSpan? value) {
        }

        public virtual void SetCanAcquisitionBread(bool value) {
        }
        
        public virtual void SetIsBoosting(bool value) {
        }

        /// <summary>
        /// Wraps _dungeonButtonClicked with ToFirstTask and ct; because the subject keeps no
        /// earlier values, this must be called before a dialog flow can emit.
        /// </summary>
        public Task<DungeonGroupModelParameter> AwaitClickDungeonButton(CancellationToken ct) {
            return _dungeonButtonClicked.ToFirstTask(ct);
        }

        /// <summary>
        /// Completes once the option menu picks BackStartup, and stays completed for every later
        /// call.
        /// </summary>
        public Task AwaitStartUp(CancellationToken ct) {
            return _startUpTcs.Task;
        }

        public Task<AdventureResult> AwaitDungeonReplay(CancellationToken ct) {
            return _dungeonReplayButtonClicked.Task;
        }

        protected Task ShowDungeonSelectionDialogAsync(HomePageModel model, CancellationToken ct) {
            return TaskHelper.StartCoroutine(ShowDungeonSelectionDialogIterator(model, ct));
        }

        /// <summary>
        /// State machine for starting a dungeon. A null dungeonMaster means the dungeon list is
        /// shown, and a non-null one means that dungeon's own dialog is shown. Back resets to the
        /// list. Side trips such as bag, storehouse or character selection return to the same
        /// dungeon dialog. Only GoForward or closing the list ends the flow, besides cancellation
        /// of ct, which is checked on each pass.
        /// </summary>
        IEnumerator ShowDungeonSelectionDialogIterator(HomePageModel model, CancellationToken ct) {
            DungeonMaster dungeonMaster = null;
            // Character for regular dungeons; starts from the last selected one and can be
            // replaced by the CharacterSelection branch for the rest of this flow.
            int characterId = model.LatestSelectedCharacterMaster.Id;

            while (!ct.IsCancellationRequested) {
                if (dungeonMaster == null) {
                    var dm = this.GetDataBagValue<DialogModelFactory>().CreateDungeonSelection();
                    var dialog = this.GetDialogGroup().ShowAsync<DungeonMaster>(dm, ct);
                    yield return dialog;

                    // A null result means the list was closed, which ends the whole flow without
                    // emitting anything.
                    if (dialog.Result == null) {
                        yield break;
                    }

                    dungeonMaster = dialog.Result;
                }
                else {
                    // Runs on every pass that shows the dungeon dialog, so after returning from
                    // the bag this confirmation appears again. Cancel goes back to the list; OK
                    // continues with the chosen dungeon.
                    if (model.HomeModel.IsBoosting.Item == true && dungeonMaster.BoostAbility == null) {
                        var dialog = this.GetDialogGroup().ShowAsync(TermDefinition.HomeView.ConfirmBoostInvalid,
                            CommonDialogMode.OkCancel);

                        yield return dialog;

                        if (!dialog.Result) {
                            dungeonMaster = null;
                            continue;
                        }
                    }
                    
                    // Puzzle dungeons use a floor selection dialog with no storehouse or character
                    // branches; any result other than the three handled cases leaves dungeonMaster
                    // set, so the floor dialog is simply shown again.
                    if (dungeonMaster.IsPuzzle) {
                        var dm = this.GetDataBagValue<DialogModelFactory>().CreatePuzzleFloorSelection(dungeonMaster.Id);
                        var dialog = this.GetDialogGroup().ShowAsync<DungeonSelectionResult>(dm, ct);
                        yield return dialog;

                        switch (dialog.Result.NavigationType) {
                            case SelectDungeonNavigationType.Back:
                                dungeonMaster = null;
                                break;

                            case SelectDungeonNavigationType.GoForward:
                                // Puzzle runs use the tutorial character from the dungeon model
                                // and player level 1, not characterId or the dialog's PlayerLevel;
                                // picking floor 3 gives (dungeon id, tutorial id, 3, 1).
                                _dungeonButtonClicked.OnNext(new DungeonGroupModelParameter(
                                    dungeonMaster.Id,
                                    model.DungeonModel.TutorialCharacterMasterId,
                                    dialog.Result.FloorNumber,
                                    1));

                                yield break;

                            case SelectDungeonNavigationType.MyBag:
                                // The bag is opened for the current characterId, even though
                                // puzzle runs themselves use the tutorial character.
                                yield return ShowItemSelectionDialogIterator(ItemStorageType.MyBag, characterId, ct);
                                break;
                        }
                    }
                    else {
                        // Built on each pass with the current characterId, so a character change
                        // below shows up the next time this dialog appears.
                        var dm = this.GetDataBagValue<DialogModelFactory>().CreateDungeonConfirmation(dungeonMaster.Id,
                            characterId);

                        var dialog = this.GetDialogGroup().ShowAsync<DungeonSelectionResult>(dm, ct);
                        yield return dialog;

                        switch (dialog.Result.NavigationType) {
                            case SelectDungeonNavigationType.Back:
                                dungeonMaster = null;
                                break;

                            case SelectDungeonNavigationType.GoForward:
                                // Unlike the puzzle branch, both floor and player level come from
                                // the dialog result.
                                _dungeonButtonClicked.OnNext(new DungeonGroupModelParameter(
                                    dungeonMaster.Id,
                                    characterId,
                                    dialog.Result.FloorNumber,
                                    dialog.Result.PlayerLevel));
                                yield break;

                            case SelectDungeonNavigationType.StoreHouse:
                                // The storehouse isn't tied to a character, so null is passed as
                                // the character id.
                                yield return ShowItemSelectionDialogIterator(ItemStorageType.Storehouse, null, ct);
                                break;

                            case SelectDungeonNavigationType.MyBag:
                                yield return ShowItemSelectionDialogIterator(ItemStorageType.MyBag, characterId, ct);
                                break;

                            case SelectDungeonNavigationType.CharacterSelection:
                                // A null result (closed without changing) keeps the previous
                                // characterId; otherwise the new id is used from the next
                                // confirmation on.
                                var characterSelectionTask = CharacterSelectionAsync(dungeonMaster.Id, characterId, ct);
                                yield return characterSelectionTask;

                                int? idx = characterSelectionTask.Result;
                                if (idx != null) {
                                    characterId = characterSelectionTask.Result.Value;
                                }

                                break;
                        }
                    }
                }
            }
        }

        protected Task ShowItemSelectionDialogAsync(ItemStorageType type, int? selectedCharacterMasterId,
            CancellationToken ct) {
            return TaskHelper.StartCoroutine(ShowItemSelectionDialogIterator(type, selectedCharacterMasterId, ct));
        }

        /// <summary>
        /// Shows the item dialog and only waits for it to close; its navigation result is not used.
        /// </summary>
        IEnumerator ShowItemSelectionDialogIterator(ItemStorageType type, int? selectedCharacterMasterId,
            CancellationToken ct) {
            var dm = this.GetDataBagValue<DialogModelFactory>()
                .CreateHomeItemSelection(type, selectedCharacterMasterId);

            var dialog = this.GetDialogGroup().ShowAsync<SelectDungeonNavigationType>(dm, ct);
            yield return dialog;
        }

        /// <summary>
        /// Wraps CharacterSelectionIterator so the value handed to its setResult callback becomes
        /// the task result.
        /// </summary>
        public Task<int?> CharacterSelectionAsync(int? dungeonId, int characterId, CancellationToken ct) {
            return TaskHelper.StartCoroutine<int?>(c => CharacterSelectionIterator(c, dungeonId, characterId, ct));
        }

        /// <summary>
        /// Loops between character selection and headgear selection. characterId is the character
        /// currently in use and stays fixed, while selectedCharacterId tracks which character the
        /// dialog highlights, so after the headgear dialog the list reopens on the character just
        /// edited. Changed hands back the chosen id and Back hands back null; if ct is cancelled
        /// first, the loop ends without calling setResult.
        /// </summary>
        public IEnumerator CharacterSelectionIterator(Action<int?> setResult, int? dungeonId, int characterId,
            CancellationToken ct) {
            int selectedCharacterId = characterId;

            while (!ct.IsCancellationRequested) {
                var dm = this.GetDataBagValue<DialogModelFactory>()
                    .CreateCharacterSelection(dungeonId, characterId, selectedCharacterId);

                var t = this.GetDialogGroup().ShowAsync<CharacterSelectionResult>(dm, ct);
                yield return t;

                if (t.Result.NavigationType == CharacterSelectionNavigationType.Changed) {
                    // character selection
                    setResult(t.Result.CharacterId);
                    yield break;
                }
                else if (t.Result.NavigationType == CharacterSelectionNavigationType.Back) {
                    // close dialog
                    setResult(null);
                    yield break;
                }

                // Headgear selection
                selectedCharacterId = t.Result.CharacterId;
                // Reached for any result other than Changed or Back, which among the defined
                // values is Medal; the headgear dialog is shown without ct and its result is
                // ignored.
                var hsdm = this.GetDataBagValue<DialogModelFactory>().CreateHeadgearSelection(selectedCharacterId);
                yield return this.GetDialogGroup().ShowAsync(hsdm);
            }
        }

        protected Task ShowShopDialogAsync(HomePageModel model, CancellationToken ct) {
            return TaskHelper.StartCoroutine(ShowShopDialogIterator(model, ct));
        }

        /// <summary>
        /// Shows the shop, optionally follows into the bag or the charge shop, and in every case,
        /// Back included, ends by showing any pending gallery rewards.
        /// </summary>
        IEnumerator ShowShopDialogIterator(HomePageModel model, CancellationToken ct) {
            int characterMasterId = model.LatestSelectedCharacterMaster.Id;
            var dm = this.GetDataBagValue<DialogModelFactory>().CreateShop(characterMasterId);
            var t = this.GetDialogGroup().ShowAsync<ShopNavigationType>(dm, ct);
            yield return t;

            if (t.Result == ShopNavigationType.MyBag) {
                yield return ShowItemSelectionDialogIterator(ItemStorageType.MyBag, characterMasterId, ct);
            }
            else if (t.Result == ShopNavigationType.ChargeShop) {
                yield return ShowChargeShopDialogIterator(model, ct);
            }

            yield return ShowGalleryRewardAsync(model, ct);
        }

        /// <summary>
        /// Charge shop and medal detail call each other: Medal here opens the medal detail, and
        /// ChargeShop there opens this dialog again. The user can switch back and forth, each
        /// switch nested one level deeper, until one of them returns anything else.
        /// </summary>
        IEnumerator ShowChargeShopDialogIterator(HomePageModel model, CancellationToken ct) {
            int characterMasterId = model.LatestSelectedCharacterMaster.Id;

            var dm = this.GetDataBagValue<DialogModelFactory>().CreateChargeShop(characterMasterId);
            var t = this.GetDialogGroup().ShowAsync<ShopNavigationType>(dm, ct);
            yield return t;

            if (t.Result == ShopNavigationType.Medal) {
                yield return ShowMedalDialogIterator(model, ct);
            }
        }

        protected IEnumerator ShowMedalDialogIterator(HomePageModel model, CancellationToken ct) {
            var dm = this.GetDataBagValue<DialogModelFactory>().CreateMedalDetail();
            var t = this.GetDialogGroup().ShowAsync<ShopNavigationType>(dm, ct);
            yield return t;

            if (t.Result == ShopNavigationType.ChargeShop) {
                yield return ShowChargeShopDialogIterator(model, ct);
            }
        }

        /// <summary>
        /// Like AwaitClickDungeonButton, this is a task over the next pushed value, so it must be
        /// awaited before the expedition flow can finish an expedition.
        /// </summary>
        public Task<ExpeditionResult> AwaitExpeditionFinished(CancellationToken ct) {
            return _expeditionButtonClicked.ToFirstTask(ct);
        }

        protected Task ShowExpeditionSelectionDialogAsync(HomePageModel model, CancellationToken ct) {
            return TaskHelper.StartCoroutine(ShowExpeditionSelectionDialogIterator(model, ct));
        }

        /// <summary>
        /// Handles the expedition button in two states decided by model.CurrentExpedition. With
        /// none running, it checks storehouse space, lets the user pick an expedition, checks
        /// tickets and the device clock, then starts it. With one running, it either collects the
        /// result or offers to shorten it. The loop repeats only after a ticket shortage found
        /// before starting, which brings the selection dialog back after the message or the ticket
        /// shop.
        /// </summary>
        IEnumerator ShowExpeditionSelectionDialogIterator(HomePageModel model, CancellationToken ct) {
            while (true) {
                var expedition = model.CurrentExpedition;
                
                if (expedition == null) {
                    // --- 出撃前 ---
                    
                    if (model.StorehouseIsFull()) {
                        // A full storehouse blocks any new expedition; a true result opens the
                        // storehouse to sort items, and afterwards the flow ends rather than
                        // returning to selection.
                        string[] buttonLabels = {TermDefinition.Common.Close, TermDefinition.DungeonConfirmationDialog.SortItems};
                        var t = this.GetDialogGroup().ShowAsync(TermDefinition.HomePage.ExpeditionStorehouseIsFull,
                            CommonDialogMode.OkCancel, null, buttonLabels);
                        yield return t;

                        if (t.Result) {
                            // お道具箱を開く
                            yield return ShowItemSelectionDialogIterator(ItemStorageType.Storehouse, null, ct);
                        }
                        
                        yield break;
                    }
                    else {
                        var dm = this.GetDataBagValue<DialogModelFactory>().CreateExpeditionSelection();
                        var t = this.GetDialogGroup().ShowAsync<ExpeditionMaster>(dm, ct);
                        yield return t;

                        var m = t.Result;
                        if (m == null) {
                            yield break;
                        }

                        // With 1 ticket against a cost of 3, the shortage message is shown, and
                        // because this branch has no yield break, the loop shows the selection
                        // again.
                        if (model.ExpeditionTicket < m.RequiredTicketCount) {
                            yield return LackTicketIterator(model, m);
                        }
                        else {
                            // A failed clock check shows its own message inside ConfirmTime and
                            // ends the flow through the yield break below.
                            if (ConfirmTime(model)) {
                                expedition = model.StartExpedition(m.Id);
                                // A null from StartExpedition is answered with the ticket shortage
                                // message, but unlike the check above the flow ends afterwards.
                                if (expedition == null) {
                                    yield return LackTicketIterator(model, m);
                                }
                                else {
                                    this.Play(SoundEffects.ExpeditionStart);
                                    
                                    // The reminder is scheduled only when the option is on;
                                    // FinishExpedition cancels it for the same expedition.
                                    if (model.OptionModel.UsePushNotifications) {
                                        var notification = this.GetDataBagValue<LocalNotificationController>();
                                        notification.Schedule(expedition);
                                    }
                                    
                                    // Shows the progress dialog straight away so the user can
                                    // shorten the new expedition.
                                    yield return TaskHelper.StartCoroutine(OnExpeditionIterator(model, expedition, ct));
                                }
                            }

                            yield break;
                        }
                    }
                }
                else {
                    // --- 出撃中 ---

                    if (expedition.RemainingTime < new TimeSpan(0)) {
                        // 終了している
                        if (ConfirmTime(model)) {
                            // Reached when RemainingTime is below zero (exactly zero goes to the
                            // progress dialog instead) and the clock check passed. The result is
                            // pushed to AwaitExpeditionFinished, while a failed check leaves the
                            // expedition uncollected for a later tap.
                            var er = FinishExpedition(model, expedition);
                            _expeditionButtonClicked.OnNext(er);
                        }
                    }
                    else {
                        // 時間短縮する？
                        yield return TaskHelper.StartCoroutine(OnExpeditionIterator(model, expedition, ct));
                    }

                    yield break;
                }
            }
        }

        /// <summary>
        /// Explains a ticket shortage with the current and required counts filled into
        /// LackTicketFormat (1 and 3 in the example above) and opens the ticket shop on a true
        /// result. Tickets aren't checked again here; the caller's loop does that.
        /// </summary>
        IEnumerator LackTicketIterator(HomePageModel model, ExpeditionMaster expeditionMaster) {
            string[] buttonLabels = {TermDefinition.Common.Close, TermDefinition.Common.BuyInAppPurchases};
            var t2 = this.GetDialogGroup().ShowAsync(
                string.Format(TermDefinition.HomePage.LackTicketFormat, model.ExpeditionTicket,
                    expeditionMaster.RequiredTicketCount), CommonDialogMode.OkCancel, null, buttonLabels);
            yield return t2;

            if (t2.Result) {
                // チケット購入
                var ticketShopDialogModel = this.GetDataBagValue<DialogModelFactory>().CreateTicketShop();
                yield return this.GetDialogGroup().ShowAsync(ticketShopDialogModel);
            }
        }

        /// <summary>
        /// Shows progress for a running expedition, and a true result asks to complete it now. The
        /// instant-complete date must be available from the model, or else a limit message ends the
        /// flow. Completion then needs a reward movie from AdManager that returns true; a false ad
        /// result leaves the expedition running, as does closing the dialog with false.
        /// </summary>
        IEnumerator OnExpeditionIterator(HomePageModel model, CurrentExpedition currentExpedition, CancellationToken ct) {
            var m = this.GetDataBagValue<DialogModelFactory>().CreateExpeditionProgress(currentExpedition);
            var dialogTask = this.GetDialogGroup().ShowAsync<bool>(m);
            yield return dialogTask;

            if (dialogTask.Result) {
                // 完了時間を短縮しました。

                DateTimeOffset instantlyAvailableDate;
                if (!model.TryGetExpeditionCompleteInstantlyDate(out instantlyAvailableDate)) {
                    yield return this.GetDialogGroup()
                        .ShowAsync(TermDefinition.HomePage.CompleteInstantlyAvailableLimit);
                    yield break;
                }

                var ad = this.GetDataBagValue<AdManager>();
                var showMovieTask =
                    ad.ShowMovieRewardAsync(TermDefinition.HomePage.AdSoldOutCompleteInstantlyFormat, ct);
                yield return showMovieTask;

                if (showMovieTask.Result) {
                    var er = FinishExpedition(model, currentExpedition, instantlyAvailableDate);
                    _expeditionButtonClicked.OnNext(er);
                    yield break;
                }
            }
        }

        /// <summary>
        /// Collects an expedition's result and cleans up after it. The model finishes first, with
        /// instantlyDate null for one that ended on its own. Then the scheduled notification for it
        /// is cancelled and an analytics event is sent whose name carries the master id, for
        /// example "FinishExpedition 12" for id 12. Callers push the returned result themselves.
        /// </summary>
        ExpeditionResult FinishExpedition(HomePageModel model, CurrentExpedition currentExpedition,
            DateTimeOffset? instantlyDate = null) {
            var er = model.FinishExpedition(instantlyDate);

            var localNotificationController = this.GetDataBagValue<LocalNotificationController>();
            localNotificationController.Cancel(currentExpedition);

            Analytics.CustomEvent("FinishExpedition " + currentExpedition.ExpeditionMasterId);

            return er;
        }

        /// <summary>
        /// Checks the device clock through the model's three-state answer: null means server time
        /// couldn't be confirmed, false means the client clock is wrong, and true passes. Both
        /// failure dialogs are fire-and-forget, so this returns false at once and the calling flow
        /// ends while the message is still open.
        /// </summary>
        bool ConfirmTime(HomePageModel model) {
            var ct = model.ConfirmTime();
            if (ct == null) {
                this.GetDialogGroup().ShowAsync(TermDefinition.Common.Notice,
                    TermDefinition.HomePage.ConfirmServerTimeFailedMessage)
                    .FireAndForget();

                return false;
            }
            if (ct == false) {
                this.GetDialogGroup().ShowAsync(TermDefinition.Common.Warning,
                    TermDefinition.HomePage.ClientTimeIncorrectMessage)
                    .FireAndForget();

                return false;
            }

            return true;
        }

        protected Task ShowMemoriesDialogAsync(HomePageModel model, CancellationToken ct) {
            return TaskHelper.StartCoroutine(ShowMemoriesDialogIterator(model, ct));
        }

        /// <summary>
        /// Memories hub: each branch runs its sub-dialog and then the loop reopens the hub. The hub
        /// closes only on a result not listed below or on cancellation. The factory and dialog
        /// group are fetched again on each pass.
        /// </summary>
        IEnumerator ShowMemoriesDialogIterator(HomePageModel model, CancellationToken ct) {
            while (!ct.IsCancellationRequested) {
                var dmf = this.GetDataBagValue<DialogModelFactory>();
                var dg = this.GetDialogGroup();

                var memoriesModel = dmf.CreateMemories();
                var memoriesTask = dg.ShowAsync<MemoriesDialogResult>(memoriesModel, ct);
                yield return memoriesTask;

                switch (memoriesTask.Result) {
                    case MemoriesDialogResult.Ranking:
                        // Opens the ranking dungeon list, which loops by itself until closed
                        // before control comes back to the hub.
                        yield return
                            ShowRankingDungeonSelectionDialogIterator(model,
                                memoriesTask.Result == MemoriesDialogResult.History, ct);
                        break;

                    case MemoriesDialogResult.History:
                        // History builds the result list with no dungeon id and skips the dungeon
                        // list.
                        var historyModel = dmf.CreateAdventureResultSelection();
                        yield return ShowRankingSelectionDialogIterator(historyModel, model, ct);
                        break;

                    case MemoriesDialogResult.EnemyGallery:
                    case MemoriesDialogResult.ItemGallery:
                    case MemoriesDialogResult.EquipmentGallery:
                        // Maps the three gallery results to a gallery type; the default case only
                        // satisfies definite assignment and can't be reached from the outer case
                        // labels.
                        GalleryMasterType type;
                        switch (memoriesTask.Result) {
                            case MemoriesDialogResult.EnemyGallery:
                                type = GalleryMasterType.EnemyCharacter;
                                break;

                            case MemoriesDialogResult.ItemGallery:
                                type = GalleryMasterType.Item;
                                break;

                            case MemoriesDialogResult.EquipmentGallery:
                                type = GalleryMasterType.Equipment;
                                break;

                            default:
                                type = GalleryMasterType.EnemyCharacter;
                                break;
                        }

                        var dm = dmf.CreateGallerySelection(type, null);
                        var t1 = dg.ShowAsync(dm, ct);
                        yield return t1;
                        break;

                    case MemoriesDialogResult.Achievements:
                        // Achievements and leaderboards are shown by the social controller without
                        // waiting, so the hub reopens immediately.
                        this.GetDataBagValue<SocialController>().ShowAchievementsUI();
                        break;

                    case MemoriesDialogResult.Leaderboards:
                        this.GetDataBagValue<SocialController>().ShowLeaderboardUI();
                        break;

                    case MemoriesDialogResult.BattleRecord:
                        var prm = dmf.CreatePlayRecord();

                        yield return dg.ShowAsync(prm);
                        break;

                    default:
                        yield break;
                }
            }

        }
        
        /// <summary>
        /// Loops over the ranking dungeon list. A null id closes it. Otherwise the results for that
        /// dungeon are shown, and then the list comes back, also after a replay has been pushed,
        /// until it is closed or ct is cancelled.
        /// </summary>
        IEnumerator ShowRankingDungeonSelectionDialogIterator(HomePageModel model, bool isHistory, CancellationToken ct) {
            while (!ct.IsCancellationRequested) {
                var dmf = this.GetDataBagValue<DialogModelFactory>();
                var dg = this.GetDialogGroup();

                var dm = dmf.CreateRankingSelection();
                var t1 = dg.ShowAsync<int?>(dm, ct);
                yield return t1;

                int? dungeonId = t1.Result;
                if (!dungeonId.HasValue) {
                    yield break;
                }

                var dm1 = dmf.CreateAdventureResultSelection(dungeonId.Value, null);
                yield return ShowRankingSelectionDialogIterator(dm1, model, ct);


            }
        }

        /// <summary>
        /// Lets the user pick a recorded adventure. If its replay data validates against the
        /// dungeon model, it is pushed as a replay parameter through _dungeonButtonClicked; an
        /// invalid file shows the validator's message instead. A null pick ends without pushing.
        /// </summary>
        IEnumerator ShowRankingSelectionDialogIterator(AdventureResultSelectionDialogModel dm, HomePageModel model, CancellationToken ct) {
            var dg = this.GetDialogGroup();

            var dialog = dg.ShowAsync<AdventureResult>(dm, ct);
            yield return dialog;

            if (dialog.Result == null) {
                yield break;
            }

            var adventureResult = dialog.Result;

            var validationResult = ReplayDataFileValidationChecker.Validate(adventureResult, model.DungeonModel);
            if (validationResult.Ok) {
                _dungeonButtonClicked.OnNext(new DungeonGroupModelParameter(adventureResult));
                yield break;
            }
            else {
                yield return dg.ShowAsync(validationResult.ErrorMessage);
            }
        }

        protected Task ShowOptionMenuDialogAsync(CancellationToken ct) {
            return TaskHelper.StartCoroutine(ShowOptionMenuDialogIterator(ct));
        }

        /// <summary>
        /// Option menu results that leave the home page: BackStartup completes the startup task,
        /// while Opening and Ending push a dungeon parameter in the matching exec mode. Other
        /// results do nothing and the menu just closes.
        /// </summary>
        IEnumerator ShowOptionMenuDialogIterator(CancellationToken ct) {
            var dm = this.GetDataBagValue<DialogModelFactory>().CreateOptionMenu();
            var dialog = this.GetDialogGroup().ShowAsync<OptionMenuDialogResult>(dm);
            yield return dialog;

            switch (dialog.Result) {
                case OptionMenuDialogResult.BackStartup:
                    _startUpTcs.TrySetResult(null);
                    break;

                case OptionMenuDialogResult.Opening:
                    _dungeonButtonClicked.OnNext(
                        new DungeonGroupModelParameter(DungeonGroupModel.ExecMode.Opening));
                    break;

                case OptionMenuDialogResult.Ending:
                    _dungeonButtonClicked.OnNext(
                        new DungeonGroupModelParameter(DungeonGroupModel.ExecMode.Ending));
                    break;
            }
        }

        protected Task ShowAcquiredBreadDialogAsync(HomePageModel model, CancellationToken ct) {
            return TaskHelper.StartCoroutine(ShowAcquiredBreadDialogIterator(model, ct));
        }

        /// <summary>
        /// Handles a tap on the bread spot in two steps. First a drama plays: with bread available,
        /// help 2007 if the help manager has it, or else the next gift drama; without bread, the
        /// next hint drama, if any. Then, if bread is still available, it is added unless the
        /// baggage is full, followed by the got-bread dialog and any gallery rewards.
        /// </summary>
        IEnumerator ShowAcquiredBreadDialogIterator(HomePageModel model, CancellationToken ct) {
            var homeModel = model.HomeModel;

            if (model.CanAcquisitionBread) {
                // ドラマ再生「おみやげ到着」

                var helpManager = this.GetDataBagValue<HelpManager>();
                if (helpManager.ExistsHelp(2007)) {
                    yield return helpManager.PlayHelpAsync(2007, null);
                }
                else {
                    var dramaId = homeModel.NextGiftFromFairyDramaId();
                    if (dramaId != null) {
                        // Dramas use CancellationToken.None, so cancelling ct doesn't cut them off
                        // midway.
                        yield return this.PlayDrama(DramaCategory.GiftFromFairy, dramaId.Value, CancellationToken.None);
                    }
                }
            }
            else {
                // ドラマ再生「もう一回タップしてみよう」

                var dramaId = homeModel.NextHintDramaId();
                if (dramaId != null) {
                    yield return this.PlayDrama(DramaCategory.HintLabel, dramaId.Value, CancellationToken.None);
                }
            }

            // CanAcquisitionBread is read again after the drama instead of reusing the first
            // check.
            if (model.CanAcquisitionBread) {
                // おみやげ受け取り

                if (model.IsBaggageFull) {
                    // A full baggage stops before AddBread, so no bread is added and no gallery
                    // rewards are shown.
                    yield return this.GetDialogGroup().ShowAsync(TermDefinition.ShopDialog.BaggageIsFull);
                    yield break;
                }

                // Added before the dialog, so the bread is kept even if the dialog that announces
                // it is cancelled.
                model.AddBread();

                var dm = this.GetDataBagValue<DialogModelFactory>().CreateGotBread(model.BreadItem);
                yield return this.GetDialogGroup().ShowAsync(dm, ct);

                yield return ShowGalleryRewardAsync(model, ct);
            }
        }

        /// <summary>
        /// Starts the trophy coroutine, then hides the ad banner while it runs and shows it again
        /// once the task completes. With no AdManager in the data bag, the trophy plays without
        /// touching ads.
        /// </summary>
        protected Task ShowTrophyAsync(HomePageModel model, CancellationToken ct) {
            var iterator = ShowTrophyIterator(model, ct);
            var task = TaskHelper.StartCoroutine(iterator);
            var adManager = this.GetDataBagValue<AdManager>();

            if (adManager != null) {
                // 広告を消してしまう
                adManager.HideAdBanner();

                // 再生が終わったら表示を戻す
                task.Then(r => adManager.ShowAdBanner());
            }

            return task;
        }

        /// <summary>
        /// Plays the ending credit drama with title music. The current BGM is remembered, faded out
        /// over 0.5 s and replaced by the title BGM, without waiting for the fade. The credit title
        /// dialog appears only the first time, since the drama is marked read after it, but the
        /// drama itself plays every time. Afterwards the BGM fades out again and the remembered
        /// track resumes.
        /// </summary>
        protected IEnumerator ShowTrophyIterator(HomePageModel model, CancellationToken ct) {
            const DramaCategory dramaCategory = DramaCategory.CreditFinish;
            const int dramaId = 1;

            var currentBgm = this.GetCurrentBgm();

            this.FadeOut(AudioCategories.Bgm, TimeSpan.FromSeconds(0.5)).Then(_ => {
                this.Stop(AudioCategories.Bgm);
                this.Play(Musics.BgmTitle);
            }, this);

            if (model.ReadDramaModel.IsUnread(dramaCategory, dramaId)) {
                var vm = this.GetDataBagValue<DialogModelFactory>().CreateCreditTitle(true);
                yield return this.GetDialogGroup().ShowAsync(vm, ct);
                model.ReadDramaModel.SetDramaAsRead(dramaCategory, dramaId);
            }

            yield return this.PlayDrama(dramaCategory, dramaId, CancellationToken.None);

            this.FadeOut(AudioCategories.Bgm).Then(_1 => {
                this.Stop(AudioCategories.Bgm);
                this.Play(currentBgm);
            }, this);
        }

        public Task ShowGalleryRewardAsync(HomePageModel model, CancellationToken ct) {
            return TaskHelper.StartCoroutine(ShowGalleryRewardIterator(model, ct));
        }

        IEnumerator ShowGalleryRewardIterator(HomePageModel model, CancellationToken ct) {
            // ToArray fixes the list first, so opening rewards inside the loop can't change which
            // ones are iterated.
            var rewards = model.GalleryModel.GetGalleryRewards().ToArray();

            foreach (var reward in rewards) {
                var dm =
                    this.GetDataBagValue<DialogModelFactory>().CreateOneTimeGiftItem(reward.GiftMaster);
                yield return this.GetDialogGroup().ShowAsync(dm, ct);

                // Marked opened only after its dialog has closed.
                model.GalleryModel.OpenGalleryReward(reward.GiftMaster.Id);
            }
        }
    }
}
