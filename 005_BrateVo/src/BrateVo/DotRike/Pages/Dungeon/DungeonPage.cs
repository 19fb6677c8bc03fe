/*
 * Runs the dungeon screen. When a DungeonPageModel is bound, it starts one coroutine that branches
 * on the model's ExecMode and drives MainSystem through a run, a resume, a replay, an expedition,
 * the opening or the ending. It then pushes a HomeGroupModelParameter naming the next destination
 * into a subject that AwaitReturn exposes. A normal run shares a result manager and an
 * interruption manager with MainSystem. After it, a post-processing coroutine may offer salvation,
 * then shows items and replays, saves the adventure result, and reports new achievements and time
 * attack gifts. Dialog tasks are yielded one after another, so each step waits for the player
 * before the next begins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Tasks;
using InGame;
using WelneLio;
using WelneLio.Audio;
using WelneLio.UI.Controls;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Pages.Home;
using BrateVo.DotRike.ResourceModel;
using BrateVo.DotRike.UI;
using TaskNavigation.Behaviours;
using TaskNavigation.Navigatables.Dialogs;
using UnityEngine;
using UnityEngine.UI;

namespace BrateVo.DotRike.Pages.Dungeon
{
    [DataContextType(typeof(DungeonPageModel))]
    public class DungeonPage : PageViewBase<MainScene>, IDataContextType, IDialogUser, IAudioConsumer, IDramaConsumer, INonrecyclablePage, IComposite
    {
        [SerializeField]
        private MainSystem _mainSystem;

        /// <summary>
        /// Carries the navigation outcome of a run. ExecuteIterator pushes into it and AwaitReturn
        /// hands the value to the caller.
        /// </summary>
        private readonly Subject<HomeGroupModelParameter> _return = new Subject<HomeGroupModelParameter>();

        Type IDataContextType.DataContextType => typeof(DungeonPageModel);

        /// <summary>
        /// This is an unchecked cast, so a data context of another type throws
        /// InvalidCastException.
        /// </summary>
        public DungeonPageModel ViewModel => (DungeonPageModel)DataContext;

        private void OnStart()
        {
            // The page binds on every later data context change and also right away if a context
            // is already set, so a context assigned before StartInternal still starts a run. Each
            // binding starts a new coroutine.
            DataContextChanged.Subscribe(dc =>
            {
                if (ViewModel == null)
                {
                    return;
                }
                SetBindingThis(ViewModel);
            });
            if (ViewModel != null)
            {
                SetBindingThis(ViewModel);
            }
        }

        protected override void StartInternal()
        {
            base.StartInternal();
            OnStart();
        }

        /// <summary>
        /// ダンジョンプレハブの初期化
        /// </summary>
        /// <param name="value">画面のビューモデル</param>
        private void SetBindingThis(DungeonPageModel value)
        {
            TaskHelper.StartCoroutine(ExecuteIterator(value), null).FireAndForget();
        }

        private IEnumerator ExecuteIterator(DungeonPageModel model)
        {
            // One interruption manager is built here and passed to whichever mode runs.
            var interruptionManager = new InterruptionManager(
                model.DungeonModel.DungeonInterruptionStorage,
                model.DungeonModel.DungeonReplayInterruptionStorage);

            // Dungeon mode picks one of three starts. A stored result replays only the result
            // screens, a saved interruption resumes the run, and otherwise a fresh run begins. All
            // three share the result handling that follows.
            if (model.Mode == DungeonGroupModel.ExecMode.Dungeon)
            {
                // 結果画面処理
                var dungeonResultManager = new DungeonResultManager(
                    model.DungeonModel.DungeonResultStorage, model.Masters);

                ReplayManager replayManager = null;
                // A stored result means the run ended before its post-processing finished, so the
                // run itself is skipped.
                if (dungeonResultManager.Exists())
                {
                    // 結果が残っているので、結果表示のみ行う
                    dungeonResultManager.Resume();
                    var replayTurns = model.Masters.DungeonSettingMaster.FloorReplayTurns;
                    replayManager = dungeonResultManager.CreateReplayManager(replayTurns);
                    // The BGM fades out before the victory effect plays exclusively.
                    yield return this.FadeOut(AudioCategories.Bgm);
                    this.PlayExclusive(SoundEffects.SystemVictory);
                }
                else
                {
                    this.Play(SoundEffects.SystemFloorTransition);

                    // ダンジョン攻略
                    if (interruptionManager.Exists())
                    {
                        // プレイ中断から再開
                        var data = interruptionManager.Read();
                        // The saved ids replace those the model was built with, so the resumed run
                        // uses the dungeon and character recorded at interruption.
                        model.SetSelectedIds(data.DungeonId, data.PlayerCharacterMasterId);
                        replayManager = interruptionManager.CreateReplayManager();
                        yield return _mainSystem.ContinueDungeonAsync(
                            model, interruptionManager, replayManager, dungeonResultManager,
                            NavigationToken);
                    }
                    else
                    {
                        // 新規プレイ
                        replayManager = new ReplayManager();
                        yield return _mainSystem.StartDungeonAsync(
                            model, interruptionManager, replayManager, dungeonResultManager,
                            NavigationToken);
                    }
                }

                // When this is set, navigation goes to the title and end processing is skipped.
                if (dungeonResultManager.IsInterrupted)
                {
                    // 中断された場合はタイトルへ戻る
                    _return.OnNext(new HomeGroupModelParameter(NavigationType.Title));
                }
                else
                {
                    // The coroutine returns its parameter through the callback c, which is read
                    // via task.Result once it finishes.
                    var task = TaskHelper.StartCoroutine<HomeGroupModelParameter>(
                        c => DungeonEndProcessingIterator(
                            c, model, interruptionManager, dungeonResultManager, replayManager));
                    yield return task;
                    _return.OnNext(task.Result);
                }
                // This also runs after an interrupted run, which never reaches the deletion inside
                // DungeonEndProcessingIterator.
                dungeonResultManager.Delete();
            }
            else if (model.Mode == DungeonGroupModel.ExecMode.DungeonReplay)
            {
                // ダンジョンリプレイ
                yield return ExecuteReplayIterator(
                    model.AdventureResult, interruptionManager, model);
                _return.OnNext(new HomeGroupModelParameter(NavigationType.Home));
            }
            else if (model.Mode == DungeonGroupModel.ExecMode.Expedition)
            {
                // クエスト実行
                var task = _mainSystem.StartExpeditionAsync(
                    model, model.ExpeditionResult, interruptionManager, NavigationToken);
                yield return task;
                _return.OnNext(new HomeGroupModelParameter(NavigationType.Home));
            }
            else if (model.Mode == DungeonGroupModel.ExecMode.Opening)
            {
                // オープニング
                yield return ExecuteOpeningIterator(model, interruptionManager);
                _return.OnNext(new HomeGroupModelParameter(NavigationType.Tutorial));
            }
            else if (model.Mode == DungeonGroupModel.ExecMode.Ending)
            {
                // エンディング
                yield return ExecuteEndingIterator(model, interruptionManager);
                _return.OnNext(new HomeGroupModelParameter(NavigationType.Home));
            }

            // Every mode ends by destroying the children under the camera view transform taken
            // from the data bag.
            var trans = this.GetDataBagValue<Transform>("SpriteStudioCameraView");
            foreach (Transform tr in trans)
            {
                Destroy(tr.gameObject);
            }
        }

        /// <summary>
        /// Resolves the outcome of a finished run and reports the next navigation through
        /// setResult, because an iterator cannot return a value.
        /// </summary>
        private IEnumerator DungeonEndProcessingIterator(
            Action<HomeGroupModelParameter> setResult,
            DungeonPageModel model,
            InterruptionManager interruptionManager,
            DungeonResultManager dungeonResultManager,
            ReplayManager replayManager)
        {
            var resultType = dungeonResultManager.ResultData.ResultType;
            var master = model.Masters.GetDungeon(dungeonResultManager.ResultData.DungeonId);

            // 救済措置の場合
            if (resultType == DungeonResultType.GameOver
                && (master.IsNormal || master.IsTimeAttack))
            {
                // Salvation applies only to a game over in a normal or time attack dungeon. If the
                // dungeon model already flags salvation, the type is overwritten without asking;
                // otherwise the player's dialog answer decides. Example: GameOver, no flag, player
                // agrees, so resultType becomes Salvation.
                var shouldOverwrite = model.DungeonModel.IsDungeonSalvation;
                if (!shouldOverwrite) // 既に救済済みだと”救済”以外に上書きされないように
                {
                    var confirmTask = ShowMovieRewardConfirmAsync(
                        dungeonResultManager.ResultData.PlayerInterruptionData);
                    yield return confirmTask;
                    shouldOverwrite = confirmTask.Result;
                }

                if (shouldOverwrite)
                {
                    resultType = DungeonResultType.Salvation;
                    // The stored result is rewritten too, not just the local value.
                    dungeonResultManager.OverwriteResultType(resultType);
                }
            }

            // 結果作成
            var result = MainSystem.GetDungeonResult(
                model.Masters, resultType, dungeonResultManager, master);

            // 通常の結果では獲得したアイテムをダイアログで表示する
            // エクスペはここに到達しない。
            if (resultType.IsNormalResult() && !master.IsPuzzle)
            {
                // Only normal results outside puzzle dungeons reach the item dialog and the replay
                // loop. The replay is saved before the loop that may play it back.
                if (replayManager != null)
                {
                    model.SaveReplayData(result, replayManager);
                }
                yield return ShowDungeonSalvagedItems(result, NavigationToken);
                yield return ExecuteAdventureResultReplayLoop(result, master, model, interruptionManager);
            }

            // ダンジョン終了
            dungeonResultManager.Delete();

            // 保存前のアチーブメントを取得
            var preAchievements = model.DungeonModel.GetAchievement(master.Id);

            // 冒険結果の保存
            var socialController = this.GetDataBagValue<SocialController>();
            // Achievements were read just before this save, so the comparison below sees what the
            // save changed. The result dialog and the time attack gift follow only a successful
            // save.
            var isSaved = model.SaveAdventureResult(result, socialController);

            if (isSaved)
            {
                var adventureResult = result.AdventureResult;
                // アドベンチャー結果ダイアログの表示
                var dm = this.GetDataBagValue<DialogModelFactory>()
                    .CreateAdventureResultSelection(adventureResult.DungeonMasterId, adventureResult);
                yield return this.GetDialogGroup().ShowAsync<AdventureResult>(dm);

                // The gift check applies only to a cleared time attack.
                if (master.IsTimeAttack && resultType == DungeonResultType.GameClear)
                {
                    // ゲーム結果保存の後にこの処理でないと、Storage に死活チェックが走ったときに死ぬ
                    yield return TimeAttackResultIterator(
                        model, master, adventureResult, NavigationToken);
                }
            }

            // アチーブメントでた?
            if (!master.IsTutorial)
            {
                // 今回のアチーブメントを抽出してダイアログ表示
                var nowAchievement = model.DungeonModel.GetAchievement(master.Id);
                // The dialog appears when any earlier entry differs from its current value, and a
                // key missing now compares against the default. Example: earlier {A:1} and now
                // {A:2} shows it. Keys present only now are not checked.
                if (preAchievements.Any(x => x.Value != nowAchievement.GetValueOrDefault(x.Key)))
                {
                    var dm = this.GetDataBagValue<DialogModelFactory>()
                        .CreateAchievementAnimation(preAchievements, nowAchievement);

                    yield return this.GetDialogGroup().ShowAsync(dm);
                }
            }


            Assert.IsTrue(model.DungeonModel.IsTutorialCleared);
            // Clearing a dungeon for which IsPlayEnding holds goes to the ending without an
            // adventure result. Every other outcome returns home carrying it.
            if (result.ResultType == DungeonResultType.GameClear
                && model.DungeonModel.IsPlayEnding(result.AdventureResult.DungeonMasterId))
            {
                setResult(new HomeGroupModelParameter(NavigationType.Ending));
            }
            else
            {
                var parameter = new HomeGroupModelParameter(
                    NavigationType.Home, result.AdventureResult);
                setResult(parameter);
            }
        }

        private IEnumerator ExecuteOpeningIterator(DungeonPageModel model, InterruptionManager interruptionManager)
        {
            yield return _mainSystem.StartOpeningAsync(
                model, interruptionManager, NavigationToken);
        }

        private IEnumerator ExecuteEndingIterator(DungeonPageModel model, InterruptionManager interruptionManager)
        {
            // The ending gets the selected character plus the model's equipped and baggage items.
            yield return _mainSystem.StartEndingAsync(
                           model, interruptionManager, model.SelectedCharacterMasterId, model.EquippedItemIds,
                           model.BaggageItems, NavigationToken);
        }

        /// <summary>
        /// スキップボタンを生成
        /// </summary>
        private CommonButton CreateSkipButton()
        {
            // Places the skip button on the upper panel, makes it transparent instantly, then
            // fades it to full opacity over one second.
            var uiPanel = MainScene.Current.UpperPanel.gameObject;
            var skipButton = DramaView.CreateSkipButton(uiPanel);
            var imgGroup = skipButton.GetComponent<ImageGroup>();

            imgGroup.CrossFadeAlpha(0, 0f, true);
            imgGroup.CrossFadeAlpha(1, 1f, false);

            return skipButton;
        }

        Task<bool> ShowMovieRewardConfirmAsync(PlayerInterruptionData player)
        {
            // Only weapons and armor count. With none, the salvation offer is skipped and false is
            // returned without showing a dialog.
            var equips = player.EquippedItems.Where(
                x => x.ItemMaster.Type == ItemCategoryType.Weapon ||
                     x.ItemMaster.Type == ItemCategoryType.Armor).ToArray();

            if (!equips.Any())
            {
                return Task.FromResult(false);
            }

            var dm = this.GetDataBagValue<DialogModelFactory>()
                .CreateDungeonItemRetrieval(equips);

            var task = this.GetDialogGroup().ShowAsync<bool>(dm);
            return task;
        }

        InGame.ReplayManager CreateReplayManager(
            int replayTurns, AdventureResult adventureResult, DungeonModel dungeonModel, bool isEveryplayStartRecording)
        {
            // The replay is read from storage using the file name prefix recorded in the adventure
            // result.
            var buffer = InGame.ReplayBuffer.From(dungeonModel.DungeonReplayStorage.Read(adventureResult.ReplayDataFileNamePrefix));

            return new InGame.ReplayManager(replayTurns, buffer, null, null, false, isEveryplayStartRecording);
        }

        IEnumerator ExecuteAdventureResultReplayLoop(DungeonResult dungeonResult, DungeonMaster master, DungeonPageModel model, InterruptionManager interruptionManager)
        {
            var adventureResult = dungeonResult.AdventureResult;

            // Validation runs once, before the loop, and its result gates every replay request.
            var validationResult = ReplayDataFileValidationChecker.Validate(adventureResult, model.DungeonModel);

            // The lap record shows only for a time attack that was cleared or failed, and only
            // before the first replay, since it is set to false afterwards.
            var shouldLapRecord = master.IsTimeAttack &&
                                  (dungeonResult.ResultType == DungeonResultType.GameClear ||
                                   dungeonResult.ResultType == DungeonResultType.GameOver);

            // 一回限りのダンジョンでは保護ボタンを使わない
            var protectButtonEnabled = !master.IsOneTime;
            // Repeats until the detail dialog returns something other than Replay, or until a
            // Replay choice meets a replay file that failed validation.
            while (true)
            {
                if (shouldLapRecord)
                {
                    var dm0 = this.GetDataBagValue<DialogModelFactory>().CreateAdventureResultLapRecord(adventureResult);
                    yield return this.GetDialogGroup().ShowAsync(dm0);
                }

                var dm = this.GetDataBagValue<DialogModelFactory>().CreateAdventureResultDetail(adventureResult, protectButtonEnabled);
                var task = this.GetDialogGroup().ShowAsync<AdventureResultDetailDialogResult>(dm);
                yield return task;

                var shouldReplay = task.Result == AdventureResultDetailDialogResult.Replay && validationResult.Ok;
                if (shouldReplay)
                {
                    yield return ExecuteReplayIterator(adventureResult, interruptionManager, model);

                    shouldLapRecord = false;
                    continue;
                }

                break;
            }
        }

        private IEnumerator ExecuteReplayIterator(AdventureResult adventureResult, InterruptionManager interruptionManager, DungeonPageModel model)
        {
            var replayTurns = model.Masters.DungeonSettingMaster.FloorReplayTurns;
            // IsRecordingSupported is passed as the flag that starts recording with the replay.
            var replayManager = CreateReplayManager(replayTurns, adventureResult, model.DungeonModel, model.IsRecordingSupported);
            yield return _mainSystem.ReplayDungeonAsync(
                model, interruptionManager, replayManager, NavigationToken);

            if (adventureResult.DungeonMaster.IsTimeAttack)
            {
                // タイムアタックだったらリプレイ後にクリアタイムのアドベンチャーリザルトを表示
                var dm0 = this.GetDataBagValue<DialogModelFactory>()
                    .CreateAdventureResultLapRecordReplay(adventureResult);
                yield return this.GetDialogGroup().ShowAsync(dm0);
            }

            var dm = this.GetDataBagValue<DialogModelFactory>()
                .CreateAdventureResultDetailReplay(adventureResult);
            // Waits for the detail dialog to close before recording ends.
            yield return this.GetDialogGroup().ShowAsync<AdventureResultDetailDialogResult>(dm);

            // The recording is tagged with the dungeon name and then stopped. Sharing is offered
            // only when recording is supported and the player answers yes.
            Everyplay.SetMetadata("dungeon_name", adventureResult.DungeonMaster.DungeonName);
            Everyplay.StopRecording();

            if (model.IsRecordingSupported)
            {
                var task = this.GetDialogGroup()
                              .ShowAsync(TermDefinition.DungeonPage.ConfirmationEveryplayShare, CommonDialogMode.YesNo);
                yield return task;

                if (task.Result)
                {
                    Everyplay.ShowSharingModal();
                }
            }
        }

        private Task ShowDungeonSalvagedItems(DungeonResult result, CancellationToken ct)
        {
            // 獲得アイテムなしならダイアログ表示しない
            if (result.BaggageItems.Length == 0)
            {
                // With no baggage, no dialog is shown and a completed task is returned.
                return Task.CompletedTask;
            }

            // The cursed flag depends on the cursed equipped ids, not on the baggage list itself.
            var existsCursedBaggageItems = result.CursedEquippedItemIds.Length > 0;

            // The predicate marks baggage items whose Id is among the equipped ids.
            var grantedItemDm = this.GetDataBagValue<DialogModelFactory>().CreateDungeonSalvagedItem(
                result.BaggageItems,
                x => result.EquippedItemIds.Contains(x.Id),
                existsCursedBaggageItems);


            return this.GetDialogGroup().ShowAsync(grantedItemDm, ct);
        }

        /// <summary>
        /// The gift is given at most once. It is skipped when already achieved, when the dungeon
        /// has no time attack info, or when the clear time exceeds the target. The comparison is
        /// strict, so with TargetSeconds 90 a clear at 90 s earns it and one at 91 s does not.
        /// </summary>
        public IEnumerator TimeAttackResultIterator(DungeonPageModel model, DungeonMaster master, AdventureResult result, CancellationToken ct)
        {
            // タイムアタックダンジョンで一定の秒数以内にクリアしている場合に、プレゼントアイテムが獲得可能
            // 前回クリアして獲得済みの場合は獲得できない

            if (model.DungeonModel.IsAchievedTimeAttack)
            {
                yield break;
            }

            var info = master.TimeAttackInfo;
            if (info == null)
            {
                yield break;
            }

            if (result.ElapsedSeconds > master.TimeAttackInfo.TargetSeconds)
            {
                yield break;
            }

            // ダイアログ表示
            var dm = this.GetDataBagValue<DialogModelFactory>()
                                .CreateOneTimeGiftItem(info.GiftMaster);

            // The reward is recorded only after the dialog closes.
            yield return this.GetDialogGroup().ShowAsync(dm, ct);

            // 獲得済みを記録
            model.DungeonModel.OpenTimeAttackReward(info.GiftMaster.Id);
        }

        #region 画面遷移

        internal Task<HomeGroupModelParameter> AwaitReturn(CancellationToken ct)
        {
            // Returns a task for the value pushed into _return; ct lets the caller stop waiting.
            return _return.ToFirstTask(ct);
        }

        #endregion
    }
}
