/*
 * Runs one dungeon run, or a short scene, on this MonoBehaviour. StartDungeonAsync,
 * ContinueDungeonAsync and ReplayDungeonAsync all reset shared state in Setup. They then build a
 * floor from the run's seed or Restore a saved DungeonInterruptionData, and hand over to RunLoop.
 * Each turn runs in three steps. StartTurn reseeds Random from seed, turn and floor. RunTurn gets
 * the player's act from the key pad and menus, or from the replay's records, through
 * AddActByRecord, and steps ActUpdater frame by frame, acting on its result codes. EndTurn counts
 * the turn, clears out fallen enemies, spawns new ones and saves. FinishRun writes the result and
 * deletes the suspended state, and the static GetDungeonResult later turns that record into what
 * the character brings home.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using WelneLio;
using WelneLio.Audio;
using WelneLio.Audio.Unity;
using WelneLio.Graphs;
using WelneLio.Randoms;
using WelneLio.UI.Controls;
using GeneratedCommon.Dependency;
using BrateVo.DotRike;
using BrateVo.DotRike.Dialog;
using BrateVo.DotRike.Game.Children;
using BrateVo.DotRike.Pages;
using BrateVo.DotRike.Pages.Dungeon;
using BrateVo.DotRike.ResourceModel;
using TaskNavigation.Navigatables.Dialogs;

namespace InGame
{
    /// <summary>
    /// The dungeon's controller. It owns the run (dungeon, floor, player, enemies, field items,
    /// traps and tips), the act queue and the enemies' strategy, the HUD, map, message log and key
    /// pad, and runs the turn loop: the player's input or replayed act, ActUpdater every frame
    /// (the player's acts, then the enemies'), the end of the turn; stairs lead to the next floor,
    /// and death, escape or the last floor end the run.
    /// </summary>
    public class MainSystem : MonoBehaviour, IAudioConsumer, IDialogUser
    {
        /// <summary> 1フロアに置ける敵の上限 </summary>
        private const int MaxEnemyCount = 32;
        /// <summary> 敵が湧く間隔（フロアのターン数） </summary>
        private const int PopupEnemyInterval = 50;
        /// <summary> 物を投げて届く距離 </summary>
        private const int ThrowRange = 10;
        /// <summary> ダンジョン内のドラマのカテゴリ </summary>
        private const DramaCategory DungeonDramaCategory = (DramaCategory)100;

        /// <summary>
        /// The HUD; SetUiActive hides it together with the key pad and the message log, and
        /// OpeningAsync asks it for the skip button.
        /// </summary>
        [SerializeField] private UIView _uiView;
        [SerializeField] private KeyPad _keyPad;
        [SerializeField] private MessageLog _messageLog;

        /// <summary>
        /// Kept from Setup: CreateNewPlayer reads its boost flag and SetUpStage asks its dungeon
        /// model for the tutorial dungeon.
        /// </summary>
        private DungeonPageModel _model;
        private DungeonMaster _dungeonMaster;
        /// <summary>
        /// Holds the floor number and floor id; MoveNextFloor advances FloorNumber on it, and
        /// CreateDungeon replaces it on start, restore and scene setup.
        /// </summary>
        private Dungeon _dungeon;
        /// <summary>
        /// Made again for each floor in BuildFloor and Restore; it supplies the floor's enemy kinds
        /// for popups, summons and floor-only transformations.
        /// </summary>
        private PopupEnemyManager _popupEnemyManager;
        /// <summary>
        /// SaveInterruptionData writes nothing while this is null.
        /// </summary>
        private InterruptionManager _interruptionManager;
        /// <summary>
        /// Every queued player act is recorded here, and a snapshot is taken on each floor entry.
        /// While IsReplaying, WaitInput reads acts from it instead of the key pad. Saving, boss
        /// introductions and the automatic sleeping act are also skipped then.
        /// </summary>
        private ReplayManager _replayManager;
        /// <summary>
        /// Null in replays and scenes. FinishRun returns before touching it during a replay, and
        /// scenes never call FinishRun.
        /// </summary>
        private DungeonResultManager _dungeonResultManager;
        /// <summary>
        /// The token given to Setup; boss encounter dramas on floor entry are run with it.
        /// </summary>
        private CancellationToken _ct;
        /// <summary>
        /// The run's seed, mixed into every CreateTurnRandom and saved as
        /// FloorGenerationRandomSeed, so a restored run rebuilds its floor from the same seed.
        /// </summary>
        private int _runSeed;
        private PlayTimer _playTimer;
        /// <summary>
        /// Collects kills, crystal drops and acquired items; the gallery dialogs read it and
        /// FinishRun copies its achievements into the result.
        /// </summary>
        private DungeonAchievementRecorder _achievementRecorder;
        private readonly HelpQueue _helpQueue = new HelpQueue();
        /// <summary>
        /// The act queue for the current turn; StartTurn, ClearFloor and Setup empty it, so acts
        /// never carry over into a new turn or floor.
        /// </summary>
        private readonly ActUpdater _actUpdater = new ActUpdater();
        /// <summary>
        /// Shared by every ActUpdater.Update call, so the enemies' path finding uses one A* finder
        /// for the whole run.
        /// </summary>
        private readonly Strategy _strategy = new Strategy(new AStarPathFinder());
        /// <summary>
        /// These two are made fresh, with null, for each floor in SetFloor. Once the guardian
        /// manager holds a master id, PopupEnemyIf spawns that kind instead of a random one.
        /// </summary>
        private SquallEventManager _squallEventManager;
        private GuardianEventManager _guardianEventManager;
        private MapView _mapView;
        /// <summary>
        /// Fallen enemies stay in this list until RemoveDeadEnemies moves them out, which is why
        /// every lookup goes through the Hp &gt; 0 filter of GetEnemies or FindEnemy.
        /// </summary>
        private readonly List<Enemy> _enemies = new List<Enemy>();
        private readonly List<FieldItemContentModel> _fieldItems = new List<FieldItemContentModel>();
        private readonly List<FieldTrap> _fieldTraps = new List<FieldTrap>();
        private readonly List<FieldTips> _fieldTips = new List<FieldTips>();
        /// <summary>
        /// Plain Item copies of each item used from the bag, including identify scrolls applied
        /// through menus; saved with the run and written into the result.
        /// </summary>
        private readonly List<Item> _usedItems = new List<Item>();
        /// <summary>
        /// Elapsed whole seconds at each floor exit, appended by MoveNextFloor before the next
        /// floor is built or the run ends.
        /// </summary>
        private readonly List<int> _lapRecordsSeconds = new List<int>();
        /// <summary>
        /// Filled by the HP subscription made in AddEnemy whenever an enemy's HP drops;
        /// PassiveEnemyActionIf consumes it and StartTurn clears it.
        /// </summary>
        private readonly HashSet<Enemy> _damagedEnemies = new HashSet<Enemy>();
        /// <summary>
        /// Already out of _enemies but not yet disposed, so acts still running can show them;
        /// EndTurn and ClearFloor dispose them.
        /// </summary>
        private readonly List<Enemy> _deadEnemies = new List<Enemy>();
        /// <summary>
        /// Items added to the field this turn; RemoveDeadEnemies uses it to tell a crystal dropped
        /// by a death from one that was already lying there.
        /// </summary>
        private readonly HashSet<FieldItemContentModel> _droppedThisTurn = new HashSet<FieldItemContentModel>();
        /// <summary>
        /// Both reveal flags last for one floor; SetFloor turns them off again.
        /// </summary>
        private bool _isRevealEnemyAll;
        private bool _isRevealItemAll;
        /// <summary>
        /// Set by AddMove when the step ends on the stairs; the next WaitInput clears it and asks
        /// whether to go down before reading any command.
        /// </summary>
        private bool _isArrivedAtStairs;
        /// <summary>
        /// True only while the dash button is held with a direction and dashing is allowed; AddMove
        /// picks the dash pace from it, and entering a room on foot turns it off.
        /// </summary>
        private bool _isDashing;
        /// <summary>
        /// Ends RunLoop. FinishRun sets it, as do the interruption menu and a replay that has run
        /// out of records.
        /// </summary>
        private bool _isRunOver;
        /// <summary>
        /// Tells RunLoop that a new floor was entered, or a puzzle floor restored, during the turn,
        /// so EndTurn is skipped and a fresh turn starts on the new floor.
        /// </summary>
        private bool _isFloorChanged;
        /// <summary>
        /// True when a new run starts above floor 1; saved and restored with the run and written
        /// into the result.
        /// </summary>
        private bool _isStartFromCheckpoint;
        /// <summary>
        /// The item id counter the run began from; DungeonItemFactory is reset to it on start and
        /// restore so rebuilt items get the same ids.
        /// </summary>
        private int _initialItemIdCounter;
        /// <summary>
        /// Incremented by each AddPlayerAct; WaitInput compares it with the value it started with
        /// to know that the input made an act.
        /// </summary>
        private int _addedPlayerActCount;
        /// <summary>
        /// Both made lazily through the properties below: the audio engine is attached to this
        /// object and fed by the asset manager's sounds on first use.
        /// </summary>
        private AssetManager _assetManager;
        private AudioPlayer _audioPlayer;

        Dictionary<string, object> IComposite.DataBag { get { return null; } }

        /// <summary>
        /// The IComposite parents are the visual parents of this transform; the data bag of
        /// MainSystem itself is null.
        /// </summary>
        IEnumerable<IComposite> IComposite.Parents { get { return transform.GetVisualParent(); } }

        #region 状態

        /// <summary>
        /// Replaced by StartTurn every turn and salted for floor building. The draws of a turn
        /// therefore follow from seed, turn and floor plus the order in which the turn's code draws
        /// them.
        /// </summary>
        public RandomBase Random { get; private set; }

        public Player Player { get; private set; }

        public Floor Floor { get; private set; }

        public MasterRepository Masters { get; private set; }

        public MasterGetter MasterGetter { get; private set; }

        public GameSettingMasterDungeon DungeonSettingMaster { get { return Masters.DungeonSettingMaster; } }

        public ItemIdentificationType DungeonItemIdentificationFlags { get { return _dungeon.ItemIdentificationFlags; } }

        public MessageLog Msg { get { return _messageLog; } }

        public KeyPad KeyPad { get { return _keyPad; } }

        public OptionModel OptionModel { get { return Factory.OptionModel; } }

        /// <summary>
        /// Read through _dungeon, so MoveNextFloor's increment of _dungeon.FloorNumber is seen here
        /// at once.
        /// </summary>
        public int FloorNumber { get { return _dungeon.FloorNumber; } }

        /// <summary>
        /// Reset to 0 by BuildFloor on each new floor and counted up in EndTurn; PopupEnemyIf
        /// spawns on its multiples of PopupEnemyInterval.
        /// </summary>
        public int FloorTurnCount { get; private set; }

        /// <summary>
        /// Counted up in EndTurn and never reset inside a run; it feeds CreateTurnRandom and the
        /// turn number passed to OnTurnEnd.
        /// </summary>
        public int DungeonTurnCount { get; private set; }

        /// <summary>
        /// Null until the first entry point has made a PlayTimer.
        /// </summary>
        public TimeSpan? ElapsedTime { get { return _playTimer == null ? (TimeSpan?)null : _playTimer.ElapsedTime; } }

        public bool IsTutorialDungeon { get { return _dungeonMaster.IsTutorial; } }

        public bool IsPuzzleDungeon { get { return _dungeonMaster.IsPuzzle; } }

        public bool IsBossRushDungeon { get { return _dungeonMaster.IsBossRush; } }

        public bool IsBottomFloor { get { return _dungeon.IsBottomFloor; } }

        public bool IsFixedFloor
        {
            // Floor numbers of 0 or below, which Restore builds with the debug floor creator,
            // never count as fixed; otherwise the floor setting master decides.
            get { return FloorNumber > 0 && MasterGetter.GetFloorSettingMasterOrDefault(_dungeon.FloorId).IsFixedFloor; }
        }

        /// <summary>
        /// No enemies appear over time in tutorial and puzzle dungeons, on fixed floors and on the
        /// bottom floor.
        /// </summary>
        public bool IsSuppressPopupEnemy
        {
            get { return IsTutorialDungeon || IsPuzzleDungeon || IsFixedFloor || IsBottomFloor || FloorNumber <= 0; }
        }

        /// <summary>
        /// The turn is over once the player has no act left in it (a double-speed player's first
        /// act does not end it).
        /// </summary>
        public bool IsElapseTurn()
        {
            return Player.ActCount <= 0;
        }

        public bool ExistsPlayHelp { get { return _helpQueue.ExistsPlayHelp; } }

        private DialogModelFactory Factory { get { return this.GetDataBagValue<DialogModelFactory>(); } }

        private HelpManager HelpManager { get { return this.GetDataBagValue<HelpManager>(); } }

        /// <summary>
        /// Made on first use. A drama or the first sound therefore creates the asset manager, and
        /// AudioPlayer takes its Sounds as the audio engine's resource provider.
        /// </summary>
        private AssetManager AssetManager { get { return _assetManager ?? (_assetManager = new AssetManager()); } }

        private AudioPlayer AudioPlayer
        {
            get { return _audioPlayer ?? (_audioPlayer = new AudioPlayer(new AudioEngineUnity(gameObject) { ResourceProvider = AssetManager.Sounds })); }
        }

        #endregion

        #region コルーチン・乱数・メッセージ・サウンド

        /// <summary>
        /// Runs the coroutines side by side and waits until every one has ended.
        /// </summary>
        public IEnumerator Parallel(params IEnumerator[] routines)
        {
            // The wrappers are made when the returned enumerator is first stepped, not when
            // Parallel is called. Null routines are dropped, so with only nulls the loop ends
            // without waiting a frame.
            var wrappers = routines.Where(e => e != null).Select(e => new CoroutineWrapper(e, this)).ToArray();
            while (wrappers.Any(e => !e.IsFinished))
            {
                yield return null;
            }
        }

        /// <summary> 百分率の確率で当たるなら true </summary>
        public bool IsFire(int probability)
        {
            // Draws from the turn's Random, so every probability check is part of the replayed
            // sequence of draws.
            return Utils.IsFire(probability, Random);
        }

        public void Message(string message)
        {
            _messageLog.Add(message);
        }

        /// <summary>
        /// Adds the message and waits until it is on screen and has been read.
        /// </summary>
        public IEnumerator MessageWithWait(string message)
        {
            Message(message);
            // Waits a frame at a time until the log has no message still to show, then pauses 0.4
            // seconds so the last line can be read.
            while (_messageLog.HasNextMessage)
            {
                yield return null;
            }
            yield return new WaitForSeconds(0.4f);
        }

        /// <summary>
        /// Not itself an iterator: the string is formatted when this is called, and the returned
        /// MessageWithWait adds the message only when it is stepped.
        /// </summary>
        public IEnumerator MessageFormatWithWait(string format, string arg0)
        {
            return MessageWithWait(string.Format(format, arg0));
        }

        public IEnumerator MessageFormatWithWait(string format, string arg0, string arg1)
        {
            return MessageWithWait(string.Format(format, arg0, arg1));
        }

        /// <summary>
        /// A message about a good effect, in the positive colour, waited for.
        /// </summary>
        public IEnumerator EffectMessage(string message)
        {
            return MessageWithWait(MessageManager.MessagePositive(message));
        }

        public void PlaySeDamage(CharacterBase target, bool isPowerDamage = false)
        {
            // A power hit always uses the power-damage sound; otherwise the sound depends on
            // whether the target is the player or an enemy.
            if (isPowerDamage)
                this.Play(SoundEffects.EffectPlayerPowerDamage);
            else
                this.Play(target is Player ? SoundEffects.PlayerDamage : SoundEffects.EnemyDamage);
        }

        #endregion

        #region ヘルプ・ドラマ

        public bool NeedsPlayHelp(int helpId)
        {
            // The help manager comes from the data bag and may be absent; then no help is reported
            // as needed and PlayHelpIf yields nothing.
            var helpManager = HelpManager;
            return helpManager != null && helpManager.ExistsHelp(helpId);
        }

        public IEnumerator PlayHelpIf(int helpId)
        {
            if (NeedsPlayHelp(helpId))
            {
                yield return HelpManager.PlayHelpAsync(helpId);
            }
        }

        /// <summary>
        /// Plays the helps queued for the state, one after another.
        /// </summary>
        private IEnumerator PlayQueuedHelps(GameState state)
        {
            // After Transfer for the state, nothing is taken when no help is waiting; each taken
            // help still goes through PlayHelpIf and so is played only if the help manager has it.
            _helpQueue.Transfer(state);
            if (!_helpQueue.ExistsPlayHelp)
                yield break;
            foreach (var help in _helpQueue.TakeHelps())
            {
                yield return PlayHelpIf(help.HelpId);
            }
        }

        /// <summary>
        /// Runs an opening, ending or event scene with a skip button: skipping cancels the token
        /// given to the scene and so the returned task.
        /// </summary>
        public Task OpeningAsync(Func<CancellationToken, IEnumerator> scene, CancellationToken ct)
        {
            CancellationToken sceneCt;
            // The skip button hands out sceneCt, which the scene and the task run with; the outer
            // ct is given to the button as well.
            var skipButton = _uiView.CreateSkipButton(false, ct, out sceneCt);
            var task = TaskHelper.StartCoroutine(scene(sceneCt), sceneCt);
            // The skip button is destroyed in a continuation on this object once the task has
            // ended.
            task.Then(_ => Destroy(skipButton.gameObject), this);
            return task;
        }

        /// <summary>
        /// Plays a drama of the dungeon category; a drama missing from the masters is skipped.
        /// </summary>
        public IEnumerator PlayOpeningDrama(int dramaId, CancellationToken ct)
        {
            return PlayDrama(DungeonDramaCategory, dramaId, ct);
        }

        /// <summary>
        /// Plays the drama in the libretto for the player's character, or else the common one,
        /// with the HUD hidden, in a drama view made for it.
        /// </summary>
        private IEnumerator PlayDrama(DramaCategory category, int dramaId, CancellationToken ct)
        {
            // Dramas are grouped in masters by their category's number; a missing category or id
            // ends the coroutine without touching the HUD.
            var master = Masters.GetDrama((int)category);
            var drama = master == null ? null : master.Dramas.FirstOrDefault(e => e.Id == dramaId);
            if (drama == null)
                yield break;
            // Before any dungeon exists characterId is null, so only the common libretto
            // (CharacterMasterId null) can match. With a character, say id 3, a libretto for 3 is
            // taken first and the common one is the fallback.
            var characterId = _dungeon == null ? (int?)null : _dungeon.CharacterMaster.Id;
            var libretto = drama.Librettos.FirstOrDefault(e => e.CharacterMasterId == characterId) ?? drama.Librettos.FirstOrDefault(e => e.CharacterMasterId == null);
            if (libretto == null)
                yield break;
            HideUi();
            var view = UnityUtils.CreateUIView(BundlePath.GetDramaView(), gameObject).GetComponent<DramaView>();
            // The finally block destroys the drama view even when the enumerator is stopped early,
            // for example after cancellation.
            try
            {
                yield return view.Play(drama.Title, libretto, Masters.DramaSettingMaster, AssetManager.Dramas, AudioPlayer, this.GetDataBagValue<GamePadController>(), true, ct);
            }
            finally
            {
                Destroy(view.gameObject);
            }
            ShowUi();
        }

        #endregion

        #region 敵・アイテム・罠の検索

        public Enemy FindEnemy(Loc loc)
        {
            // IsOccupy lets a quad enemy be found from any of its four cells; fallen enemies still
            // in the list are skipped.
            return _enemies.FirstOrDefault(e => e.Hp > 0 && e.IsOccupy(loc));
        }

        public IEnumerable<Enemy> GetEnemies()
        {
            return _enemies.Where(e => e.Hp > 0);
        }

        public Enemy[] ChooseEnemies(Func<Enemy, bool> predicate)
        {
            return GetEnemies().Where(predicate).ToArray();
        }

        public int CountEnemies(Func<Enemy, bool> predicate)
        {
            return GetEnemies().Count(predicate);
        }

        public Enemy[] CollectNeighborEnemies(Loc loc)
        {
            // An enemy counts when any of its cells is exactly one step away (Chebyshev distance
            // 1). A single-cell enemy standing on loc itself is at distance 0 and is left out.
            return GetEnemies().Where(e => e.Locs.Any(l => l.IsNeighbor(loc))).ToArray();
        }

        /// <summary>
        /// Looks enemies up by cell as they stand now.
        /// </summary>
        public EnemyFinder CreateEnemyFinder()
        {
            // The finder is a snapshot: enemies that move, die or appear afterwards are not
            // reflected until a new finder is made.
            return new EnemyFinder(GetEnemies());
        }

        public class EnemyFinder
        {
            private readonly Dictionary<Loc, Enemy> _map = new Dictionary<Loc, Enemy>();

            public EnemyFinder(IEnumerable<Enemy> enemies)
            {
                // If two enemies share a cell, the later one in the list overwrites the earlier
                // one in the map.
                foreach (var enemy in enemies)
                    foreach (var loc in enemy.Locs)
                        _map[loc] = enemy;
            }

            public Enemy Find(Loc loc)
            {
                Enemy enemy;
                return _map.TryGetValue(loc, out enemy) ? enemy : null;
            }
        }

        private CharacterBase FindCharacter(Loc loc)
        {
            // A fallen player is not found, so searches pass through the player's cell once HP is
            // 0.
            if (Player != null && Player.Hp > 0 && Player.Loc == loc)
                return Player;
            return FindEnemy(loc);
        }

        /// <summary>
        /// Searches straight ahead of a cell (the cell itself excluded) for the first character,
        /// up to range cells, stopping at a wall; things flying over water go on.
        /// </summary>
        public FindFrontResult FindFrontCharacter(Loc loc, Dir dir, int range = ThrowRange)
        {
            return FindFront(loc, dir, range, FindCharacter);
        }

        /// <summary>
        /// As FindFrontCharacter, but the player is passed through (the player's own shots).
        /// </summary>
        public FindFrontResult FindFrontEnemy(Loc loc, Dir dir)
        {
            // No range limit: the search ends only at the first wall or enemy, and the player's
            // cell is looked through.
            return FindFront(loc, dir, int.MaxValue, e => FindEnemy(e));
        }

        /// <summary>
        /// The result holds the kind of stop, the character if any, the cell looked at, the cell
        /// before it and the cell where a thrown or shot thing ends up. The last one is the hit
        /// character's cell, or the last open cell before a wall.
        /// </summary>
        private FindFrontResult FindFront(Loc loc, Dir dir, int range, Func<Loc, CharacterBase> find)
        {
            var prev = loc;
            var current = loc;
            for (var i = 0; i < range; i++)
            {
                var next = current.Forward(dir);
                // The wall check is made from the current cell before the next cell is searched,
                // so a character behind a wall is never found. With range 0 the result is Nothing
                // with loc in every place.
                if (!Floor.CanAdvance(current, dir, true))
                    return new FindFrontResult(FindFrontResultType.Wall, null, next, current, current);
                var target = find(next);
                if (target != null)
                    return new FindFrontResult(FindFrontResultType.Character, target, next, current, next);
                prev = current;
                current = next;
            }
            // Trace: from (5,5) facing east with range 2 and nothing in the way, current ends at
            // (5,7) and prev at (5,6), and the result is Nothing with (5,7), (5,6), (5,7).
            return new FindFrontResult(FindFrontResultType.Nothing, null, current, prev, current);
        }

        public Room FindRoom(Loc loc)
        {
            return Floor.FindRoom(loc);
        }

        public bool IsPassageCell(Loc loc)
        {
            return Floor.IsPassageCell(loc);
        }

        public bool IsWallCell(Loc loc)
        {
            return Floor.IsWallCell(loc);
        }

        public FieldItemContentModel FindFieldItem(Loc loc)
        {
            return _fieldItems.FirstOrDefault(e => e.Loc == loc);
        }

        public FieldTrap FindFieldTrap(Loc loc)
        {
            return _fieldTraps.FirstOrDefault(e => e.Loc == loc);
        }

        private FieldTips FindFieldTips(Loc loc)
        {
            return _fieldTips.FirstOrDefault(e => e.Loc == loc);
        }

        /// <summary>
        /// A cell a character can be put on: inside the floor, not a wall or water, and, when
        /// isCheckCharacter, not taken by a character.
        /// </summary>
        public bool CanPlaceCharacter(Loc loc, bool isCheckCharacter)
        {
            // Cells outside the floor, walls and water are refused first. With isCheckCharacter
            // false an occupied cell is still accepted.
            if (!IsInside(loc) || Floor.IsWallCell(loc) || Floor.Map.IsWaterCell(loc))
                return false;
            return !isCheckCharacter || FindCharacter(loc) == null;
        }

        /// <summary>
        /// A cell an item can lie on: a free floor cell without stairs, item or trap.
        /// </summary>
        public bool CanPlaceItem(Loc loc)
        {
            // Characters are not checked, so an item may be placed under an enemy or the player.
            return IsInside(loc) && !Floor.IsWallCell(loc) && !Floor.Map.IsWaterCell(loc) && loc != Floor.StairsLoc
                && FindFieldItem(loc) == null && FindFieldTrap(loc) == null;
        }

        private bool IsInside(Loc loc)
        {
            return loc.Row >= 0 && loc.Col >= 0 && loc.Row < Floor.Rows && loc.Col < Floor.Cols;
        }

        #endregion

        #region 見え方

        /// <summary>
        /// Whether the player, on playerNextLoc, sees the cell: a blind player sees nothing, a lit
        /// floor shows everything, otherwise the player's room (with its entrances) and the cells
        /// next to the player.
        /// </summary>
        public bool IsVisibleFromPlayer(Loc loc, Loc playerNextLoc)
        {
            // Blindness is tested first, so even a lit floor shows nothing to a blind player.
            if (Player.IsBlindness)
                return false;
            if (IsBright())
                return true;
            // The 3x3 block around the player is always seen, in passages as well as rooms.
            if (loc.ChebyshevDistance(playerNextLoc) <= 1)
                return true;
            // In a passage the room lookup is null and only the adjacent cells are seen. Inside a
            // room, cells of the same room including its outer entrances are seen.
            return Floor.FindRoomIncludingOuterEntrance(playerNextLoc) != null && Floor.IsSameRoomIncludeingOuterEntrance(loc, playerNextLoc);
        }

        public bool CanSkipEnemyMoveAnimation(Loc from, Loc to, Loc playerNextLoc)
        {
            // An enemy's move animation may be skipped only when neither its start nor its end
            // cell can be seen from where the player will be.
            return !IsVisibleFromPlayer(from, playerNextLoc) && !IsVisibleFromPlayer(to, playerNextLoc);
        }

        private bool IsBright()
        {
            // A floor without spotlight is lit throughout; on a spotlight floor the Light status
            // lights it.
            return !Floor.Map.IsSpotlight || Player.IsStatus(StatusType.Light);
        }

        private bool IsEnemyVisible(Enemy enemy)
        {
            // Ghost and stealth checks come before the reveal flag, so revealing all enemies still
            // leaves ghosts and stealthy enemies hidden unless the player has the matching ability
            // or status.
            if (enemy.IsGhostFamily && !Player.IsVisibleGhost)
                return false;
            if (enemy.IsStatus(StatusType.Stealth) && !Player.IsStatus(StatusType.Eyewash))
                return false;
            return _isRevealEnemyAll || enemy.Locs.Any(e => IsVisibleFromPlayer(e, Player.Loc));
        }

        /// <summary>
        /// Shows the enemies the player sees, and the items seen now or before.
        /// </summary>
        public void UpdateEnemyVisible()
        {
            foreach (var enemy in GetEnemies())
            {
                enemy.Visible = IsEnemyVisible(enemy);
            }
            // Items are only ever switched on here, never off, so an item stays shown once seen;
            // IsChecked records that it was seen.
            foreach (var item in _fieldItems)
            {
                if (_isRevealItemAll || IsVisibleFromPlayer(item.Loc, Player.Loc))
                {
                    item.Visible = true;
                    item.IsChecked = true;
                }
            }
            foreach (var trap in _fieldTraps)
            {
                trap.ResetVisible();
            }
        }

        public void UpdateMinimap()
        {
            Floor.Map.Reveal(Player.Loc);
        }

        public void ForgetMinimap()
        {
            Floor.Map.Forget();
        }

        public void RevealFloorEnemyAll()
        {
            // The flag lasts until SetFloor resets it for the next floor; the immediate
            // UpdateEnemyVisible shows the effect without waiting for the turn's end.
            _isRevealEnemyAll = true;
            UpdateEnemyVisible();
        }

        public void RevealFloorItemAll()
        {
            _isRevealItemAll = true;
            UpdateEnemyVisible();
        }

        public void UpdateSpotlight(Loc loc)
        {
            _mapView.UpdateSpotlight(loc, Player.IsBlindness, IsBright());
        }

        public void UpdatePassageSpotlightPosition(Vector3 position)
        {
            _mapView.UpdatePassageSpotlightPosition(position);
        }

        public void ShowUi()
        {
            SetUiActive(true);
        }

        public void HideUi()
        {
            SetUiActive(false);
        }

        private void SetUiActive(bool isActive)
        {
            // The key pad object is switched off as well, so its Update stops enqueueing game pad
            // commands while the UI is hidden.
            _uiView.gameObject.SetActive(isActive);
            _keyPad.gameObject.SetActive(isActive);
            _messageLog.SetVisible(isActive);
        }

        /// <summary>
        /// On entering an unvisited monster house its monsters wake up; walking in also stops a
        /// dash.
        /// </summary>
        public void OnRoomEntering(Room room, Loc loc, bool isWalking)
        {
            // Only a room entered on foot stops the dash; warps and floor starts pass isWalking
            // false.
            if (isWalking)
                _isDashing = false;
            // IsEntered is set only by OnRoomEntered, so OnRoomEntering must run first for the
            // first entry into a monster house to wake it.
            if (!room.IsEnemyHouse || room.IsEntered)
                return;
            Message(TermDefinition.DungeonPage.EnemyHouse);
            this.Play(SoundEffects.EffectBadness);
            // Enemies are matched by their anchor cell, so a quad enemy counts as inside when its
            // top-left cell is in the room.
            foreach (var enemy in GetEnemies().Where(e => room.IsInside(e.Loc)))
            {
                enemy.RemoveStatusSleepFamily();
            }
        }

        public void OnRoomEntered(Room room, Loc loc, bool isWalking)
        {
            room.IsEntered = true;
            UpdateMinimap();
        }

        /// <summary>
        /// After a status on the player: what the player sees may have changed.
        /// </summary>
        public IEnumerator PostPlayerStatusAdded(StatusType statusType)
        {
            // A new status may change blindness or light, so the spotlight and what can be seen
            // are worked out again.
            UpdateSpotlight(Player.Loc);
            UpdateEnemyVisible();
            yield break;
        }

        #endregion

        #region 敵・アイテムの出し入れ

        public void AddAct(Act act)
        {
            // Acts added from outside the queue owner jump ahead with the highest priority.
            _actUpdater.Add(act, ActPriority.Highest);
        }

        /// <summary>
        /// Puts a new enemy of the master on the cell; one acting at once gets its acts for this
        /// turn, others wait for the next.
        /// </summary>
        public Enemy PlaceEnemy(int enemyMasterId, Loc loc, Dir dir, bool isActImmediately = false)
        {
            // An unknown master id yields null and no enemy; DivideEnemy relies on that to skip
            // its sound, message and smoke.
            var master = MasterGetter.FindEnemyMaster(enemyMasterId);
            if (master == null)
                return null;
            var enemy = EnemyFactory.Create(master, loc, DungeonSettingMaster);
            enemy.UpdateDir(dir);
            enemy.PlayWalk();
            AddEnemy(enemy);
            // Without OnTurnStart the new enemy has no acts this turn and first acts in the next
            // one.
            if (isActImmediately)
                enemy.OnTurnStart();
            // Visibility is set at once so a new enemy out of sight does not flash on screen until
            // the turn's end.
            enemy.Visible = IsEnemyVisible(enemy);
            return enemy;
        }

        private void AddEnemy(Enemy enemy)
        {
            _enemies.Add(enemy);
            // Each enemy gets its own lastHp in the closure. From 10 to 7 HP the enemy is marked
            // damaged; from 7 back to 9 it is not, but lastHp becomes 9 for the next change.
            var lastHp = enemy.Hp;
            enemy.ObserveHpDataChanged.Subscribe(hp =>
            {
                if (hp.Hp < lastHp)
                    _damagedEnemies.Add(enemy);
                lastHp = hp.Hp;
            });
        }

        public IEnumerator DivideEnemy(Enemy source, int enemyMasterId, Loc loc, bool isActImmediately)
        {
            var clone = PlaceEnemy(enemyMasterId, loc, source.Dir, isActImmediately);
            if (clone == null)
                yield break;
            this.Play(SoundEffects.EffectSummon);
            Message(string.Format(TermDefinition.DungeonPage.DivideEnemyMessageFormat, source.Name));
            yield return SSEffect.Smoke(loc);
        }

        /// <summary>
        /// After a direct hit: the enemies hit divide (a mitosis one into a clone somewhere in
        /// the floor's rooms, a quad-division one onto a free cell beside it), and those owing a
        /// passive act (a bomb ready to blast) take it.
        /// </summary>
        public void PassiveEnemyActionIf()
        {
            // Enemies that died from the hit or have the NoResponse status do not react.
            foreach (var enemy in _damagedEnemies.Where(e => e.Hp > 0 && !e.IsStatus(StatusType.NoResponse)).ToArray())
            {
                // Mitosis-teleport kinds may split onto any free room cell of the floor.
                // Quad-division and BossMove2 kinds use the eight cells around their anchor, and
                // every other kind is skipped.
                var isTeleport = enemy.StrategyType == StrategyType.EnemyMitosisTeleport
                    || enemy.StrategyType == StrategyType.BullMitosisTeleport
                    || enemy.StrategyType == StrategyType.BullMitosisTeleport2;
                if (!isTeleport && enemy.StrategyType != StrategyType.EnemyQuaDivision && enemy.StrategyType != StrategyType.BossMove2)
                    continue;
                var locs = (isTeleport ? Floor.CollectRoomCellLocs() : enemy.Loc.Neighbors()).Where(e => CanPlaceCharacter(e, true)).ToArray();
                // A division needs both a free cell and room under the MaxEnemyCount cap of 32
                // living enemies.
                if (locs.Length > 0 && GetPlaceableEnemyRemainCount() > 0)
                    _actUpdater.Add(new ActEnemyPassiveDivision(enemy, locs.Choose(Random)), ActPriority.Highest);
            }
            // Clearing the set makes each damage trigger at most one division check.
            _damagedEnemies.Clear();
            QueuePassiveActs();
        }

        /// <summary>
        /// A bomb ready to blast blows up, setting off the bombs beside it; an enemy owing a warp
        /// warps.
        /// </summary>
        private bool QueuePassiveActs()
        {
            var isQueued = false;
            // The living enemies are copied first, and each one's owed passive act is taken and
            // queued ahead of everything else.
            foreach (var enemy in GetEnemies().ToArray())
            {
                switch (enemy.TakePassiveAct())
                {
                    case EnemyPassiveAct.Blast:
                        // The blasting enemy's neighbours are split by whether they are responsive
                        // blast bombs, and both groups go to the self-destruction act, together
                        // with the damage type from its StrategyValue1.
                        var neighbors = CollectNeighborEnemies(enemy.Loc).Where(e => e != enemy)
                            .Partition(e => e.StrategyType == StrategyType.EnemyBlastBomb && !e.IsStatus(StatusType.NoResponse));
                        _actUpdater.Add(new ActEnemySelfDestruction(enemy, neighbors.Item2, neighbors.Item1, Utils.ConvertBlastDamageType(enemy.StrategyValue1)), ActPriority.Highest);
                        isQueued = true;
                        break;
                    case EnemyPassiveAct.Warp:
                        _actUpdater.Add(new ActEnemyPassiveWarp(enemy), ActPriority.Highest);
                        isQueued = true;
                        break;
                }
            }
            // RunTurn uses this to keep stepping ActUpdater when a passive act was queued after
            // the queue seemed finished.
            return isQueued;
        }

        public int GetPlaceableEnemyRemainCount()
        {
            // With 30 living enemies this gives 2; a list already over the cap gives 0, never a
            // negative count.
            return Math.Max(0, MaxEnemyCount - GetEnemies().Count());
        }

        /// <summary>
        /// A random kind of enemy to turn into, not excluded: one that appears on this floor, or
        /// any enemy that is neither a boss, a four-tile one nor an NPC.
        /// </summary>
        public int? PickUpEnemyTransformationId(Predicate<EnemyMaster> isExclude, bool onlyFloorPopup = false)
        {
            // The floor-only branch draws up to MaxEnemyCount popup ids from the floor's table,
            // consuming draws of Random, then drops duplicates. The other branch takes every enemy
            // master but bosses, quads and NPCs.
            var candidates = onlyFloorPopup
                ? _popupEnemyManager.PickUpPopupEnemyIds(MaxEnemyCount, Random).Distinct().Select(MasterGetter.FindEnemyMaster)
                : Masters.Enemys.Where(e => !e.IsBoss && !e.IsQuad && e.StrategyId != StrategyType.Npc);
            var ids = candidates.Where(e => e != null && !isExclude(e)).Select(e => e.Id).ToArray();
            return Utils.ChooseWithCandidates(ids, Random);
        }

        /// <summary>
        /// Enemies to summon: count of the given master, or, with 0, of this floor's kinds.
        /// </summary>
        public int[] PickUpSummonEnemyIds(int count, int enemyMasterId)
        {
            // A positive master id repeats that id: count 3 with id 12 gives {12, 12, 12}.
            // Otherwise the floor's popup table picks count ids.
            if (enemyMasterId > 0)
                return Enumerable.Repeat(enemyMasterId, count).ToArray();
            return _popupEnemyManager.PickUpPopupEnemyIds(count, Random);
        }

        /// <summary>
        /// One item of the category that this floor's item table holds and the predicate keeps,
        /// chosen by the table's probabilities; null when there is none.
        /// </summary>
        public ItemMaster RandomChooseCurrentDungeonDropItemOrNull(ItemCategoryType type, Func<ItemMaster, bool> predicate)
        {
            // Entries whose master is missing, of another category or rejected by the predicate
            // are dropped before the weighted draw, so the remaining probabilities decide among
            // the rest.
            var items = MasterGetter.CollectFloorItemMasters(_dungeon.FloorId, false)
                .Where(e => e.ItemMaster != null && e.ItemMaster.Type == type && predicate(e.ItemMaster)).ToArray();
            if (items.Length == 0)
                return null;
            return items[GameUtils.ChooseWithProbability(items.Select(e => e.Probability).ToArray(), Random)].ItemMaster;
        }

        /// <summary>
        /// Sends a character to a random free room cell; the player's view follows.
        /// </summary>
        public IEnumerator Warp(CharacterBase character)
        {
            // The character's own cell and occupied cells are excluded; with no free room cell
            // nothing happens, not even the sound.
            var locs = Floor.CollectRoomCellLocs().Where(e => e != character.Loc && CanPlaceCharacter(e, true)).ToArray();
            if (locs.Length == 0)
                yield break;
            var loc = locs.Choose(Random);
            this.Play(SoundEffects.EffectExchange);
            // Fade to white, hide, wait 0.2 seconds, then move and restore the colour, so the jump
            // itself is never seen.
            yield return character.FadeWhite(0.2f);
            character.Visible = false;
            yield return new WaitForSeconds(0.2f);
            character.UpdateLoc(loc);
            character.ReleaseColorBlendOverwrite();
            character.PlayWalk();
            if (character is Player)
            {
                // prevRoom is null here, so landing in any room counts as entering it and can wake
                // a monster house.
                OnPlayerLocChanged(null);
            }
            else
            {
                character.Visible = IsEnemyVisible((Enemy)character);
            }
        }

        /// <summary>
        /// After the player has been moved by something other than walking.
        /// </summary>
        private void OnPlayerLocChanged(Room prevRoom)
        {
            // The player is shown and the passage light, spotlight, visibility and minimap follow
            // the new cell before any room entry is handled.
            Player.Visible = true;
            UpdatePassageSpotlightPosition(Player.Position);
            UpdateSpotlight(Player.Loc);
            UpdateEnemyVisible();
            UpdateMinimap();
            var room = FindRoom(Player.Loc);
            // Room entry fires only for a room other than prevRoom; callers that pass null always
            // get it when the player stands in a room.
            if (room != null && room != prevRoom)
            {
                OnRoomEntering(room, Player.Loc, false);
                OnRoomEntered(room, Player.Loc, false);
            }
        }

        public void AddFieldItem(FieldItemContentModel fieldItem)
        {
            // Every addition is also marked as dropped this turn, which RemoveDeadEnemies reads
            // for crystal drops.
            _fieldItems.Add(fieldItem);
            _droppedThisTurn.Add(fieldItem);
        }

        public void RemoveFieldItem(FieldItemContentModel fieldItem)
        {
            _fieldItems.Remove(fieldItem);
        }

        /// <summary>
        /// Lays the item on the cell, or, if it is taken, on the nearest free cell around it
        /// (within 3 cells); with no place it is lost.
        /// </summary>
        public void DropItemToFloor(Loc loc, FieldItemContentModel fieldItem)
        {
            var dst = FindDropLoc(loc);
            if (!dst.HasValue)
            {
                // With no free cell within three rings the item is taken off the field and hidden,
                // and a lost-item message is shown.
                RemoveFieldItem(fieldItem);
                fieldItem.Visible = false;
                Message(string.Format(TermDefinition.DungeonPage.LostDropItemFormat, MessageManager.MessageItemName(fieldItem.Item)));
                return;
            }
            // A new field model is made on the chosen cell, and the old one is removed and hidden
            // rather than moved.
            var dropped = FieldItemFactory.CreateWithDiscovered(fieldItem.Item, dst.Value, Player.IsBlindness);
            RemoveFieldItem(fieldItem);
            fieldItem.Visible = false;
            AddFieldItem(dropped);
            // The dropped item is shown only if the player can see its cell or all items are
            // revealed.
            dropped.Visible = _isRevealItemAll || IsVisibleFromPlayer(dst.Value, Player.Loc);
        }

        public void DropItemToFloor(int itemMasterId, int count, Loc loc)
        {
            var master = MasterGetter.FindItemMaster(itemMasterId);
            if (master == null)
                return;
            // The new item carries count as its value and the dungeon's identification flags; the
            // next call moves it if loc is taken.
            var item = DungeonItemFactory.CreateWithValue(master, count, null, DungeonItemIdentificationFlags);
            DropItemToFloor(loc, FieldItemFactory.CreateWithDiscovered(item, loc, Player.IsBlindness));
        }

        private Loc? FindDropLoc(Loc loc)
        {
            // Rings are searched outward. Ring 1 holds 8 of the 3x3 block's 9 cells and ring 2
            // holds 16 of the 5x5 block's 25. A random free cell of the nearest ring that has one
            // is taken.
            if (CanPlaceItem(loc))
                return loc;
            for (var distance = 1; distance <= 3; distance++)
            {
                var locs = Enumerable.Range(-distance, distance * 2 + 1)
                    .SelectMany(r => Enumerable.Range(-distance, distance * 2 + 1).Select(c => loc + new Loc(r, c)))
                    .Where(e => e.ChebyshevDistance(loc) == distance && CanPlaceItem(e))
                    .ToArray();
                if (locs.Length > 0)
                    return locs.Choose(Random);
            }
            return null;
        }

        /// <summary>
        /// Gives the item to the player; an item of a kind the player knows is known at once.
        /// </summary>
        public void AddPlayerItem(DungeonItem item)
        {
            // The identified ids are rebuilt as a sorted array on every call; an unidentified item
            // of a known kind is identified before it enters the bag.
            if (item.IsUnidentified && Player.ItemIdentificationManager.GetIdentifiedMasterIds().Contains(item.MasterId))
            {
                Player.IdentifyItemIndirectly(item);
            }
            Player.AddItem(item);
            // Every acquired item is recorded for the galleries, whether or not it was identified.
            _achievementRecorder.RecordAcquiredItem(item.MasterId);
        }

        public void RemoveFieldTips(FieldTips fieldTips)
        {
            _fieldTips.Remove(fieldTips);
        }

        public void RemoveFieldTrap(FieldTrap fieldTrap)
        {
            _fieldTraps.Remove(fieldTrap);
            // The trap's view is disposed as well, while RemoveFieldTips only drops the tips from
            // the list.
            fieldTrap.Dispose();
        }

        #endregion

        #region ダンジョンの開始・再開・リプレイ

        public IEnumerator StartDungeonAsync(DungeonPageModel model, InterruptionManager interruptionManager, ReplayManager replayManager, DungeonResultManager dungeonResultManager, CancellationToken ct)
        {
            Setup(model, interruptionManager, replayManager, dungeonResultManager, ct);
            var master = Masters.GetDungeon(model.SelectedDungeonMasterId);
            var characterMaster = Masters.GetCharacter(model.SelectedCharacterMasterId);
            // A new run draws its seed from Unity's random, so unlike later turns it is not
            // reproducible from earlier state.
            CreateDungeon(master, characterMaster, UnityEngine.Random.Range(0, int.MaxValue), model.SelectedFloorNumber);
            // A start above floor 1 is a checkpoint start, kept through saves and written into the
            // result.
            _isStartFromCheckpoint = model.SelectedFloorNumber > 1;
            _playTimer = new PlayTimer(TimeSpan.Zero);
            _initialItemIdCounter = model.LastItemId;
            // Item ids continue from the model's last id so items made in this run do not clash
            // with the ones at home.
            DungeonItemFactory.ResetInstanceIds(_initialItemIdCounter);
            // Levels below 1 are raised to 1.
            CreateNewPlayer(characterMaster, Math.Max(1, model.PlayerLevel));
            // The bag from home is brought only into dungeons that allow it; the headgear is put
            // on either way.
            if (master.CanBringItem)
            {
                BringItems(model.BaggageItems, model.EquippedItemIds);
            }
            var headgear = Factory.ItemModel.GetEquippedHeadgear(characterMaster.Id);
            if (headgear != null)
            {
                Player.EquipHeadgear(headgear);
            }
            if (master.DungeonEnteredHelpId.HasValue)
            {
                // The dungeon's entry help is queued for the first wait for input, so it plays
                // before the player's first act.
                _helpQueue.Put(master.DungeonEnteredHelpId.Value, GameState.WaitInput);
            }
            // The floor is built after the player exists because SetFloor moves the player onto
            // the floor's start cell.
            BuildFloor();
            yield return EnterFloor();
            yield return RunLoop();
        }

        public IEnumerator ContinueDungeonAsync(DungeonPageModel model, InterruptionManager interruptionManager, ReplayManager replayManager, DungeonResultManager dungeonResultManager, CancellationToken ct)
        {
            Setup(model, interruptionManager, replayManager, dungeonResultManager, ct);
            var data = interruptionManager.Read();
            // Masters are attached before Restore, which looks up items, traps and tips through
            // them.
            data.SetRepository(Masters);
            Restore(data);
            this.Play(SoundEffects.SystemFloorTransition);
            yield return RunLoop();
        }

        /// <summary>
        /// Plays a saved run back from its snapshot: the recorded acts in order, then it ends.
        /// </summary>
        public IEnumerator ReplayDungeonAsync(DungeonPageModel model, InterruptionManager interruptionManager, ReplayManager replayManager, CancellationToken ct)
        {
            Setup(model, interruptionManager, replayManager, null, ct);
            // The snapshot is the state saved at the entry of the replayed floor, so a replay
            // starts from a floor's beginning.
            var data = replayManager.Snapshot;
            data.SetRepository(Masters);
            Restore(data);
            if (replayManager.IsEveryplayStartRecording)
            {
                Everyplay.StartRecording();
            }
            yield return RunLoop();
        }

        private void Setup(DungeonPageModel model, InterruptionManager interruptionManager, ReplayManager replayManager, DungeonResultManager dungeonResultManager, CancellationToken ct)
        {
            _model = model;
            Masters = model.Masters;
            MasterGetter = new MasterGetter(Masters);
            _interruptionManager = interruptionManager;
            _replayManager = replayManager;
            _dungeonResultManager = dungeonResultManager;
            _ct = ct;
            // Everything per run is reset here so one MainSystem can run a scene or a run again.
            _isRunOver = false;
            _isFloorChanged = false;
            FloorTurnCount = 0;
            DungeonTurnCount = 0;
            _usedItems.Clear();
            _lapRecordsSeconds.Clear();
            _achievementRecorder = new DungeonAchievementRecorder(Masters);
            _helpQueue.Clear();
            _actUpdater.Clear();
            _messageLog.Clear();
            // This tick-based Random serves only until BuildFloor, Restore or StartTurn replaces
            // it, but CreateNewPlayer's level-ups already draw from it.
            Random = new XorshiftRandom((uint)Environment.TickCount);
        }

        private void CreateDungeon(DungeonMaster master, CharacterMaster characterMaster, int seed, int floorNumber)
        {
            _dungeonMaster = master;
            _runSeed = seed;
            // A dungeon without a floor master gets an empty list of floor ids.
            var floorIds = master.FloorMaster == null ? new int[0] : master.FloorMaster.FloorIds;
            _dungeon = new Dungeon(master, floorIds, characterMaster, seed, floorNumber);
        }

        private void CreateNewPlayer(CharacterMaster characterMaster, int level)
        {
            var hp = characterMaster.InitialHp;
            // The boost ability applies only when the model says the run is boosted.
            var boost = _model.IsBoosting ? _dungeonMaster.BoostAbility : null;
            // A new player starts at full HP and power, satiety 100 of 100, no exp or gold, facing
            // south on (0,0), with every seal type, before SetFloor moves it.
            CreatePlayer(characterMaster, new HpData(hp, hp), new SatietyData(100, 100), 0, characterMaster.Power, characterMaster.Power, 0, 0,
                Loc.Zero, Dir.S, false, new int[0], 0, boost, SealType.All);
            // Level 3 means two forced level-ups, each drawing from the current Random.
            for (var i = 1; i < level; i++)
            {
                Player.ForceLevelUp(MasterGetter.PlayerExpTable, Random);
            }
        }

        private void CreatePlayer(CharacterMaster characterMaster, HpData hp, SatietyData satiety, int satietyInternal, int power, int maxPower, int exp, int gold,
            Loc loc, Dir dir, bool isSkinDiving, int[] identifiedItemMasterIds, int hpFraction, Ability boost, SealType sealing)
        {
            if (Player != null)
            {
                // On a restore or puzzle retry the previous player and its view are disposed
                // first.
                Player.Dispose();
            }
            // The player's sprite goes under the shared SpriteStudioView parent.
            var view = SSCharacter.Create(CharacterType.Player, characterMaster.ImageId, Global.SpriteStudioView);
            Player = new Player(characterMaster.Name, hp, satiety, new SatietyUpdater(satietyInternal), power, maxPower,
                characterMaster.ItemMaxCount, characterMaster.CrystalMaxCount, characterMaster.Abilities, exp, gold, loc, dir, isSkinDiving,
                identifiedItemMasterIds, hpFraction, view, DungeonSettingMaster, MasterGetter.PlayerExpTable, boost, sealing);
            // Both status callbacks go to the same handler, which refreshes light and visibility.
            Player.SetCallback(OnPlayerStatusChanged, OnPlayerStatusChanged);
            _messageLog.Player = Player;
            // The HUD is told whether this is a replay.
            _uiView.Init(_dungeon, Player, _replayManager != null && _replayManager.IsReplaying, this);
        }

        /// <summary>
        /// The bag taken from home, with the equipped items put on.
        /// </summary>
        private void BringItems(IEnumerable<Item> items, IEnumerable<int> equippedItemIds)
        {
            var dungeonItems = items.Select(e => DungeonItemFactory.CreateFromItem(e, Masters.GetItem(e.ItemMasterId), DungeonItemIdentificationFlags)).ToArray();
            Player.InitItems(dungeonItems);
            // Items are matched to the equipped ids by their dungeon item Id, and each match goes
            // through Equip.
            foreach (var item in dungeonItems.Where(e => equippedItemIds.Contains(e.Id)))
            {
                Equip(item);
            }
        }

        private EquipResult Equip(DungeonItem item)
        {
            // Anything that is not a weapon, shield or arrow is equipped as an accessory.
            switch (item.Type)
            {
                case ItemCategoryType.Weapon:
                    return Player.EquipWeapon(item);
                case ItemCategoryType.Shield:
                    return Player.EquipShield(item);
                case ItemCategoryType.Arrow:
                    return Player.EquipArrow(item);
                default:
                    return Player.EquipAccessory(item);
            }
        }

        #endregion

        #region フロア

        /// <summary>
        /// Builds the current floor from its settings and the run's seed, with new enemies,
        /// items, traps and tips.
        /// </summary>
        private void BuildFloor()
        {
            // The salt keeps the floor-building draws apart from the turn draws of salt 0 made
            // from the same seed, turn and floor.
            Random = CreateTurnRandom(0x27D4EB2Fu);
            _popupEnemyManager = new PopupEnemyManager(MasterGetter, _dungeon.FloorId);
            var builder = new FloorBuilder.FloorBuilder(_dungeon, _popupEnemyManager, MasterGetter, Random);
            var result = builder.Build(this);
            FloorTurnCount = 0;
            SetFloor(result.Floor, result.PlayerLoc, result.Enemies, result.FieldItems, result.FieldTraps, result.FieldTips);
        }

        private void SetFloor(Floor floor, Loc playerLoc, IEnumerable<Enemy> enemies, IEnumerable<FieldItemContentModel> fieldItems, IEnumerable<FieldTrap> fieldTraps, IEnumerable<FieldTips> fieldTips)
        {
            // The old floor is cleared first, so its enemies, traps and map view are disposed
            // before the new ones arrive.
            ClearFloor();
            Floor = floor;
            _mapView = new MapView(floor.Map);
            foreach (var enemy in enemies)
            {
                AddEnemy(enemy);
            }
            _fieldItems.AddRange(fieldItems);
            _fieldTraps.AddRange(fieldTraps);
            _fieldTips.AddRange(fieldTips);
            _isRevealEnemyAll = false;
            _isRevealItemAll = false;
            _isArrivedAtStairs = false;
            // The squall and guardian managers are made fresh with null for each floor, so a
            // guardian seen on one floor does not carry over.
            _squallEventManager = new SquallEventManager(null);
            _guardianEventManager = new GuardianEventManager(null);
            Player.UpdateLoc(playerLoc);
            Player.PlayWalk();
            // prevRoom null makes the start room count as entered and updates the view and
            // minimap.
            OnPlayerLocChanged(null);
        }

        private void ClearFloor()
        {
            // Queued acts are dropped with the floor they belong to.
            _actUpdater.Clear();
            if (_mapView != null)
            {
                _mapView.Dispose();
                _mapView = null;
            }
            // Living and fallen enemies are both disposed; traps are disposed too, but field items
            // are only hidden and tips just dropped.
            foreach (var enemy in _enemies.Concat(_deadEnemies))
            {
                enemy.Dispose();
            }
            _deadEnemies.Clear();
            foreach (var item in _fieldItems)
            {
                item.Visible = false;
            }
            foreach (var trap in _fieldTraps)
            {
                trap.Dispose();
            }
            _enemies.Clear();
            _fieldItems.Clear();
            _fieldTraps.Clear();
            _fieldTips.Clear();
        }

        /// <summary>
        /// After a floor has been built: the replay starts again here, the run is saved, and the
        /// floor's boss introduces itself.
        /// </summary>
        private IEnumerator EnterFloor()
        {
            // The snapshot is taken from the freshly built floor before saving, and is what a
            // replay or a puzzle retry starts from.
            _replayManager.TakeSnapshot(ToInterruptionData());
            SaveInterruptionData();
            this.Play(SoundEffects.SystemFloorTransition);
            var boss = GetEnemies().FirstOrDefault(e => e.IsBoss);
            // Boss introductions are skipped in replays.
            if (boss != null && !_replayManager.IsReplaying)
            {
                yield return DungeonEvent.EncounterBoss(boss, id => PlayOpeningDrama(id, _ct), this);
            }
        }

        /// <summary>
        /// Stairs or a fall: the next floor, or, from the bottom floor, the end of the run.
        /// </summary>
        private IEnumerator MoveNextFloor()
        {
            // Acts still running, such as a fall animation, finish before the floor is left.
            while (_actUpdater.WaitForRunningAct(this))
            {
                yield return null;
            }
            // A lap time is kept for every floor left, the bottom floor included.
            _lapRecordsSeconds.Add((int)_playTimer.ElapsedTime.TotalSeconds);
            if (IsBottomFloor)
            {
                if (_dungeonMaster.DungeonClearedHelpId.HasValue)
                {
                    yield return PlayHelpIf(_dungeonMaster.DungeonClearedHelpId.Value);
                }
                // A puzzle dungeon's last floor gives Clear; other dungeons give GameClear.
                FinishRun(IsPuzzleDungeon ? DungeonResultType.Clear : DungeonResultType.GameClear);
                yield break;
            }
            // The floor number is raised before BuildFloor so the floor id and CreateTurnRandom
            // see the new floor.
            _dungeon.FloorNumber++;
            Player.OnFloorMoving();
            BuildFloor();
            // This makes RunLoop skip EndTurn for the turn in which the floor changed.
            _isFloorChanged = true;
            yield return EnterFloor();
        }

        /// <summary>
        /// The random source of a turn (or, salted, of a floor's building) comes from the run's
        /// seed, the turn and the floor, so a run saved or snapshot at a turn goes on with the
        /// same draws.
        /// </summary>
        private RandomBase CreateTurnRandom(uint salt)
        {
            // Each input is multiplied by its own odd constant and the products are combined with
            // XOR, then shifts and a multiply spread the bits. The same seed, turn, floor and salt
            // always give the same generator.
            var x = (uint)_runSeed * 0x9E3779B1u ^ (uint)(DungeonTurnCount + 1) * 0x85EBCA77u ^ (uint)FloorNumber * 0xC2B2AE3Du ^ salt;
            x ^= x >> 16;
            x *= 0x7FEB352Du;
            x ^= x >> 15;
            return new XorshiftRandom(x);
        }

        #endregion

        #region ターン

        /// <summary>
        /// Turn after turn until the run is over: the turn's start, the player's acts and the
        /// enemies' answers, the turn's end.
        /// </summary>
        private IEnumerator RunLoop()
        {
            _playTimer.Start();
            while (!_isRunOver)
            {
                StartTurn();
                yield return RunTurn();
                // A run that ended during the turn leaves at once, with no EndTurn.
                if (_isRunOver)
                    break;
                if (_isFloorChanged)
                {
                    _isFloorChanged = false;
                    // After a floor change the next turn starts on the new floor without EndTurn,
                    // so no counters or hunger advance for the old one.
                    continue;
                }
                EndTurn();
                // Deaths from EndTurn itself, such as hunger or poison, are handled here; deaths
                // during acts are handled inside RunTurn.
                if (Player.Hp <= 0)
                {
                    yield return OnPlayerDied();
                }
            }
            _playTimer.Stop();
            // The key pad is hidden once the loop ends, so no more input is taken.
            _keyPad.gameObject.SetActive(false);
        }

        private void StartTurn()
        {
            // Any acts left over are dropped and the turn's Random is made before any character
            // starts its turn.
            _actUpdater.Clear();
            Random = CreateTurnRandom(0);
            Player.OnTurnStart();
            foreach (var enemy in GetEnemies())
            {
                enemy.OnTurnStart();
            }
            _damagedEnemies.Clear();
            _droppedThisTurn.Clear();
        }

        /// <summary>
        /// The player acts (again, while acts are left in the turn) and ActUpdater runs every
        /// frame until it has nothing left.
        /// </summary>
        private IEnumerator RunTurn()
        {
            while (true)
            {
                yield return PlayQueuedHelps(GameState.WaitInput);
                if (Player.ActCount > 0)
                {
                    // A sleeping or paralysed player gets an automatic sleeping act, except in
                    // replays where the recorded Sleep act comes through WaitInput instead.
                    if ((Player.IsStatusSleepFamily() || Player.IsStatus(StatusType.Paralysis)) && !_replayManager.IsReplaying)
                    {
                        AddPlayerAct(new ActPlayerSleeping(Player));
                    }
                    else
                    {
                        yield return WaitInput();
                        // A run ended or a floor changed from the menus or stairs prompt ends the
                        // turn before any act is stepped.
                        if (_isRunOver || _isFloorChanged)
                            yield break;
                    }
                }

                while (true)
                {
                    var result = _actUpdater.Update(Player, _enemies, _fieldItems, Floor, _strategy, _squallEventManager, _guardianEventManager, this);
                    RemoveDeadEnemies();
                    // Passive acts are queued only once the queue has stopped running, and a
                    // Finished result with passive acts queued keeps the loop going.
                    var isPassiveActQueued = result != ActUpdateResultType.Running && QueuePassiveActs();
                    if (result == ActUpdateResultType.Running)
                    {
                        yield return null;
                    }
                    else if (result == ActUpdateResultType.JustFinishedPlayerMoveActAndPlayDramaRequested)
                    {
                        // Helps are taken again until none remain, since playing one may queue
                        // more.
                        while (_helpQueue.ExistsPlayHelp)
                        {
                            foreach (var help in _helpQueue.TakeHelps())
                                yield return PlayHelpIf(help.HelpId);
                        }
                    }
                    else if (result == ActUpdateResultType.PlayerDied)
                    {
                        // After a revival the loop goes on stepping the remaining acts; a finished
                        // run ends the turn.
                        yield return OnPlayerDied();
                        if (_isRunOver)
                            yield break;
                    }
                    else if (result == ActUpdateResultType.MoveNextFloorRequested)
                    {
                        yield return MoveNextFloor();
                        yield break;
                    }
                    else if (result == ActUpdateResultType.EscapeDungeonWithAllItemsRequested)
                    {
                        FinishRun(DungeonResultType.EscapeWithAllItems);
                        yield break;
                    }
                    else if (result == ActUpdateResultType.EscapeDungeonWithOnlyEquipmentsRequested)
                    {
                        FinishRun(DungeonResultType.EscapeWithOnlyEquipments);
                        yield break;
                    }
                    else if (result == ActUpdateResultType.EscapeDungeonWithOnlyWeaponAndShieldRequested)
                    {
                        FinishRun(DungeonResultType.EscapeWithOnlyWeaponAndShield);
                        yield break;
                    }
                    else if (result == ActUpdateResultType.Finished && !isPassiveActQueued)
                    {
                        // Visibility is settled once the queue has nothing left, before the turn
                        // is judged over.
                        UpdateEnemyVisible();
                        break;
                    }
                }
                // A player with acts left, such as a double-speed one after the first act, goes
                // round for another input in the same turn.
                if (IsElapseTurn())
                    yield break;
            }
        }

        /// <summary>
        /// The turn's end: the counters, hunger, healing and statuses, enemies over time, and the
        /// save when something worth keeping happened.
        /// </summary>
        private void EndTurn()
        {
            // The counters rise before OnTurnEnd, so the turn number passed in is the one just
            // completed plus one.
            FloorTurnCount++;
            DungeonTurnCount++;
            Player.OnTurnEnd(DungeonTurnCount, true, Random);
            foreach (var enemy in GetEnemies().ToArray())
            {
                enemy.OnTurnEnd(DungeonTurnCount, true, Random);
            }
            // Enemies killed by turn-end effects are collected, and every fallen enemy of the turn
            // is disposed here.
            RemoveDeadEnemies();
            foreach (var enemy in _deadEnemies)
            {
                enemy.Dispose();
            }
            _deadEnemies.Clear();
            // Spawning follows the counters. With an interval of 50, floor turns 50, 100 and so on
            // may spawn one enemy.
            PopupEnemyIf();
            // The run is saved only when an act of the turn asked for it.
            if (_actUpdater.ShouldSaveInterruptionData)
            {
                SaveInterruptionData();
            }
        }

        /// <summary>
        /// Every PopupEnemyInterval turns of a floor a new enemy appears in a room, away from the
        /// player's room (the floor's guardian, once one has come).
        /// </summary>
        private void PopupEnemyIf()
        {
            // Suppressed floors, off-interval turns and a full floor spawn nothing.
            if (IsSuppressPopupEnemy || FloorTurnCount % PopupEnemyInterval != 0 || GetPlaceableEnemyRemainCount() == 0)
                return;
            // Candidates are free room cells that are not next to the player and not in the
            // player's room or its entrances.
            var locs = Floor.CollectRoomCellLocs()
                .Where(e => CanPlaceCharacter(e, true) && e.ChebyshevDistance(Player.Loc) > 1 && !Floor.IsSameRoomIncludeingOuterEntrance(e, Player.Loc))
                .ToArray();
            if (locs.Length == 0)
                return;
            // Once the floor's guardian is known, popups spawn that kind; otherwise one id is
            // drawn from the popup table, which may yield none.
            var ids = _guardianEventManager.GuardianEnemyMasterId.HasValue ? new[] { _guardianEventManager.GuardianEnemyMasterId.Value } : _popupEnemyManager.PickUpPopupEnemyIds(1, Random);
            if (ids.Length > 0)
            {
                PlaceEnemy(ids[0], locs.Choose(Random), Dirs.RandomDir(Random));
            }
        }

        /// <summary>
        /// Takes the fallen enemies off the floor (their views go at the turn's end, as acts may
        /// still show them) and counts them for the galleries, with the crystal one dropped this
        /// turn on its cell.
        /// </summary>
        private void RemoveDeadEnemies()
        {
            // The crystal check looks only at the enemy's anchor cell and needs the crystal to
            // have been dropped this turn.
            foreach (var enemy in _enemies.Where(e => e.Hp <= 0).ToArray())
            {
                _achievementRecorder.RecordKilled(enemy.Id);
                var item = FindFieldItem(enemy.Loc);
                if (item != null && item.Item.IsCrystal && _droppedThisTurn.Contains(item))
                {
                    _achievementRecorder.RecordCrystalDropped(enemy.Id);
                }
                _enemies.Remove(enemy);
                _damagedEnemies.Remove(enemy);
                _deadEnemies.Add(enemy);
            }
        }

        /// <summary>
        /// Queues the player's act and keeps it for the replay (as the given record, when the act
        /// keeps none of its own).
        /// </summary>
        private void AddPlayerAct(ActPlayerBase act, PlayerActRecord? record = null)
        {
            // The counter tells WaitInput an act was made, and hiding the direction marker ends
            // any turn-only view.
            _addedPlayerActCount++;
            Player.HideDirection();
            _actUpdater.Add(act);
            _replayManager.Record(record ?? act.ToPlayerActRecord());
        }

        #endregion

        #region 入力

        /// <summary>
        /// Waits for the player's next act: the replay's next record, or the key pad and the
        /// menus; on the stairs the player is asked first whether to go down.
        /// </summary>
        private IEnumerator WaitInput()
        {
            if (_replayManager.IsReplaying)
            {
                // Records that make no act (putting equipment on or off) take no turn.
                PlayerActRecord record;
                do
                {
                    // Running out of records ends the run, which is how a replay finishes.
                    if (!_replayManager.TryGetNext(out record))
                    {
                        _isRunOver = true;
                        yield break;
                    }
                    // The bag is sorted first when the replay says it was sorted, so item
                    // positions match the recorded session.
                    if (_replayManager.ItemSorted)
                    {
                        Player.SortItems();
                    }
                    // An act on an item shows the bag as the player chose from it, in its replay form.
                    var item = record.ItemId != 0 ? Player.GetItem(record.ItemId) : null;
                    var foot = FindFieldItem(Player.Loc);
                    var isFootAct = record.Type == PlayerActType.UseFootItem || record.Type == PlayerActType.ThrowFootItem || record.Type == PlayerActType.TakeFootItem;
                    // Unless the replay is skipping, the item dialog is shown for records on a bag
                    // item or on the foot item; when item is null, foot is known to exist here.
                    if (!_replayManager.IsSkipping && (item != null || (isFootAct && foot != null)))
                    {
                        yield return Dialogs.ShowAsync(Factory.CreateDungeonItemSelectionReplay(Player, item ?? foot.Item, foot == null ? null : foot.Item));
                    }
                }
                while (!AddActByRecord(record));
                yield break;
            }

            // Presses made while no input was asked for are forgotten, and the act count is noted
            // to see when this input makes an act.
            _keyPad.Clear();
            var addedPlayerActCount = _addedPlayerActCount;
            while (true)
            {
                // Arriving on the stairs asks at the next input, before any command, and only once
                // per arrival.
                if (_isArrivedAtStairs)
                {
                    _isArrivedAtStairs = false;
                    yield return ConfirmStairs();
                    if (_isRunOver || _isFloorChanged)
                        yield break;
                }

                var command = _keyPad.TakeCommand();
                Dir dir;
                var hasDir = _keyPad.TryGetDirection(out dir);
                // Dashing needs the dash button held, a direction given and dash mode allowed in
                // the options.
                _isDashing = _keyPad.IsDash && hasDir && !OptionModel.IsDashModeDisabled;
                if (command == KeyPad.Command.Menu)
                {
                    yield return ShowMenu();
                }
                else if (command == KeyPad.Command.Item || command == KeyPad.Command.Crystal)
                {
                    yield return ShowItems(command == KeyPad.Command.Crystal);
                }
                else if (command == KeyPad.Command.Foot)
                {
                    yield return ShowFoot();
                }
                else if (command == KeyPad.Command.Attack)
                {
                    // Attack and step use the direction the player already faces.
                    AddActByRecord(new PlayerActRecord(PlayerActType.Attack, Player.Dir));
                }
                else if (command == KeyPad.Command.Stepping)
                {
                    AddActByRecord(new PlayerActRecord(PlayerActType.Stepping, Player.Dir));
                }
                else if (command == KeyPad.Command.Shoot)
                {
                    // Shooting without an equipped arrow only shows a message and makes no act.
                    if (Player.EquippedArrow == null)
                        Message(TermDefinition.DungeonPage.YouAreNotEquippedWithArrows);
                    else
                        AddActByRecord(new PlayerActRecord(PlayerActType.ShootArrow, Player.Dir, Player.EquippedArrow.Id, (int)ShootArrowCauseType.Equipped));
                }
                else if (hasDir)
                {
                    // With turn-only held, a direction turns the player without an act, so the
                    // loop keeps waiting.
                    if (_keyPad.IsTurn)
                        TurnTo(dir);
                    else
                        AddActByRecord(new PlayerActRecord(PlayerActType.Move, dir));
                }

                // The loop waits a frame at a time until an act is queued or the run or floor
                // changes.
                if (_isRunOver || _isFloorChanged || _addedPlayerActCount != addedPlayerActCount)
                    yield break;
                yield return null;
            }
        }

        private void TurnTo(Dir dir)
        {
            Player.PlayWalk(dir);
            Player.ShowDirection(dir, Floor);
        }

        private bool CanPlayerMove(Dir dir)
        {
            // Water can be entered only with water movement or skin diving; any character on the
            // next cell blocks the step.
            var next = Player.Loc.Forward(dir);
            return Floor.CanAdvance(Player.Loc, dir, Player.CanMoveWater || Player.IsSkinDiving) && FindCharacter(next) == null;
        }

        /// <summary>
        /// Makes the player's act from a record (of the input or of the replay) and queues it;
        /// false when the record makes none (a move against a wall only turns the player).
        /// </summary>
        private bool AddActByRecord(PlayerActRecord record)
        {
            var dir = record.Dir;
            var foot = FindFieldItem(Player.Loc);
            var item = record.ItemId != 0 ? Player.GetItem(record.ItemId) : null;
            switch (record.Type)
            {
                case PlayerActType.Move:
                    // Moving into an NPC talks instead. The Move record is kept so a replay
                    // repeats the move and finds the NPC again.
                    var npc = FindEnemy(Player.Loc.Forward(dir));
                    if (npc != null && npc.StrategyType == StrategyType.Npc)
                    {
                        Player.UpdateDir(dir);
                        AddPlayerAct(new ActPlayerTalkTo(Player, npc), record);
                        return true;
                    }
                    // Shadow-bound players make a bound move act instead of stepping, whatever
                    // lies ahead.
                    if (Player.IsStatus(StatusType.ShadowBind))
                    {
                        AddPlayerAct(new ActPlayerMoveButShadowbind(Player, dir));
                        return true;
                    }
                    // A blocked move turns the player and returns false. In a replay the record is
                    // still used up and the next one is read.
                    if (!CanPlayerMove(dir))
                    {
                        TurnTo(dir);
                        return false;
                    }
                    AddMove(dir);
                    return true;
                case PlayerActType.MoveButShadowbind:
                    AddPlayerAct(new ActPlayerMoveButShadowbind(Player, dir));
                    return true;
                case PlayerActType.Stepping:
                    Player.UpdateDir(dir);
                    AddPlayerAct(new ActPlayerStepping(Player));
                    return true;
                // A swing record is treated like an attack, so a replayed swing still hits an
                // enemy that is in front and reachable.
                case PlayerActType.Attack:
                case PlayerActType.Swing:
                    Player.UpdateDir(dir);
                    var target = FindEnemy(Player.Front());
                    if (target != null && Player.IsReachAttack(dir, Floor))
                        AddPlayerAct(new ActPlayerAttack(Player, target));
                    else
                        AddPlayerAct(new ActPlayerSwing(Player));
                    return true;
                case PlayerActType.Sleep:
                    AddPlayerAct(new ActPlayerSleeping(Player));
                    return true;
                case PlayerActType.Stay:
                    AddPlayerAct(new ActPlayerStay(Player));
                    return true;
                case PlayerActType.TakeFootItem:
                    if (foot == null)
                        return false;
                    AddPlayerAct(new ActPlayerTakeFootItem(Player, foot));
                    return true;
                case PlayerActType.UseOwnItem:
                    if (item == null)
                        return false;
                    Player.UpdateDir(dir);
                    // Equipment is toggled without an act. The record is kept by hand because no
                    // act records it, and false keeps the wait for input going.
                    if (item.Type.CanEquip())
                    {
                        ToggleEquipment(item);
                        _replayManager.Record(record);
                        return false;
                    }
                    // Each item used is added to the used list before its act.
                    _usedItems.Add(item.ToItem());
                    // A wand is aimed at the first enemy straight ahead, found with no range
                    // limit.
                    if (item.IsWand)
                        AddPlayerAct(new ActPlayerUseWand(Player, item, FindFrontEnemy(Player.Loc, dir)));
                    else
                        AddPlayerAct(new ActPlayerUseItem(Player, item, null));
                    return true;
                // For this record Value holds the second item's id, and both items must still be
                // in the bag.
                case PlayerActType.ApplyOwnItemByOwnItem:
                    if (item == null || Player.GetItem(record.Value) == null)
                        return false;
                    _usedItems.Add(item.ToItem());
                    AddPlayerAct(new ActPlayerUseItem(Player, item, Player.GetItem(record.Value)));
                    return true;
                case PlayerActType.PutOwnItem:
                    if (item == null)
                        return false;
                    AddPlayerAct(new ActPlayerPutItem(Player, item));
                    return true;
                case PlayerActType.ThrowOwnItem:
                    if (item == null)
                        return false;
                    Player.UpdateDir(dir);
                    AddPlayerAct(new ActPlayerThrowItem(Player, item, FindFrontCharacter(Player.Loc, dir)));
                    return true;
                case PlayerActType.UseFootItem:
                    if (foot == null)
                        return false;
                    Player.UpdateDir(dir);
                    if (foot.Item.IsWand)
                        AddPlayerAct(new ActPlayerUseFootWand(Player, foot, FindFrontEnemy(Player.Loc, dir)));
                    else
                        AddPlayerAct(new ActPlayerUseFootItem(Player, foot, null));
                    return true;
                case PlayerActType.ApplyOwnItemByFootItem:
                    if (foot == null || item == null)
                        return false;
                    AddPlayerAct(new ActPlayerUseFootItem(Player, foot, item));
                    return true;
                case PlayerActType.IdentifyFootItemByOwnItem:
                    if (foot == null || item == null)
                        return false;
                    _usedItems.Add(item.ToItem());
                    // The given record is kept because it names the identified foot item, which
                    // the act's own record would not.
                    AddPlayerAct(new ActPlayerUseItem(Player, item, foot.Item), record);
                    return true;
                case PlayerActType.ThrowFootItem:
                    if (foot == null)
                        return false;
                    Player.UpdateDir(dir);
                    AddPlayerAct(new ActPlayerThrowFootItem(Player, foot, FindFrontCharacter(Player.Loc, dir)));
                    return true;
                case PlayerActType.SwapFootItem:
                    if (foot == null || item == null)
                        return false;
                    AddPlayerAct(new ActPlayerSwapFootItem(Player, item.Id, foot));
                    return true;
                case PlayerActType.ShootArrow:
                    // The Value field carries the cause of the shot.
                    return AddShoot(dir, item, (ShootArrowCauseType)record.Value);
                case PlayerActType.FireTrapByFootCommand:
                    var trap = FindFieldTrap(Player.Loc);
                    if (trap == null)
                        return false;
                    AddPlayerAct(new ActPlayerFireTrap(Player, trap, true));
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// A step onto the next cell, then what lies there: a trap goes off, an item is picked up,
        /// tips are shown, and on the stairs the player is asked at the next input.
        /// </summary>
        private void AddMove(Dir dir)
        {
            // The act queue gets the move first, then any trap, item and tips on the destination
            // cell, in that order.
            var next = Player.Loc.Forward(dir);
            // The enemies' moves of the turn take the player's pace (ActEnemyMove reads it).
            Config.WalkingDuration = Config.GetWalkingDuration(_isDashing ? WalkingMode.Dash : WalkingMode.Walking);
            AddPlayerAct(new ActPlayerMove(Player, dir, Config.WalkingDuration));
            var trap = FindFieldTrap(next);
            if (trap != null)
                _actUpdater.Add(new ActPlayerFireTrap(Player, trap));
            var item = FindFieldItem(next);
            if (item != null)
                _actUpdater.Add(new ActPlayerTakeFootItem(Player, item));
            var tips = FindFieldTips(next);
            if (tips != null && !_replayManager.IsReplaying)
            {
                _actUpdater.Add(new ActPlayerShowTips(Player, tips));
            }
            else if (tips != null)
            {
                // A replay does not stop for tips; it takes them away with the act they use up.
                RemoveFieldTips(tips);
                // In a replay the tips are removed and one act is spent, keeping the act count in
                // step with the recorded session.
                Player.ConsumeActCount(1);
            }
            // The stairs are noted for the next input rather than asked about now.
            _isArrivedAtStairs = next == Floor.StairsLoc;
        }

        /// <summary>
        /// One arrow of the stack flies: a piercing one through every character in the line, any
        /// other to the first one.
        /// </summary>
        private bool AddShoot(Dir dir, DungeonItem arrow, ShootArrowCauseType causeType)
        {
            // A missing, non-arrow or empty stack makes no shot and returns false.
            if (arrow == null || !arrow.IsArrow || arrow.Value <= 0)
                return false;
            Player.UpdateDir(dir);
            // One arrow is taken: from the equipped stack, by removing the whole item when it is
            // the last, or by splitting one off. A stack of 5 not equipped leaves 4.
            var one = Player.IsEquipItem(arrow) ? Player.TakeEquipArrowOne() : arrow.Value == 1 ? Player.RemoveItem(arrow) : arrow.RemoveOne();
            if (one.HasAbility(AbilityType.ThroughArrow))
            {
                var targets = new List<CharacterBase>();
                // The line is walked to the first wall, and each enemy is added once, so a quad
                // enemy covering two cells of the line is hit once.
                for (var loc = Player.Loc; Floor.CanAdvance(loc, dir, true); loc = loc.Forward(dir))
                {
                    var enemy = FindEnemy(loc.Forward(dir));
                    if (enemy != null && !targets.Contains(enemy))
                        targets.Add(enemy);
                }
                AddPlayerAct(new ActPlayerShootThrough(Player, targets.ToArray(), one, causeType, arrow.Id));
            }
            else
            {
                // A non-piercing arrow stops at the first character ahead, with no range limit.
                AddPlayerAct(new ActPlayerShoot(Player, one, causeType, arrow.Id, FindFrontCharacter(Player.Loc, dir, int.MaxValue)));
            }
            return true;
        }

        /// <summary>
        /// Putting equipment on or taking it off takes no turn; a cursed one will not come off
        /// (nor make way for another).
        /// </summary>
        private void ToggleEquipment(DungeonItem item)
        {
            var name = MessageManager.MessageItemName(item);
            // A Removed result means the item was already on and has been taken off.
            switch (Equip(item))
            {
                case EquipResult.Removed:
                    Message(string.Format(TermDefinition.DungeonPage.UnequipFormat, name));
                    break;
                case EquipResult.CannotRemoveForCursed:
                    this.Play(SoundEffects.PlayerEquipmentCursed);
                    Msg.CursedEquipmentItemAction();
                    break;
                case EquipResult.EquippedCursed:
                    this.Play(SoundEffects.PlayerEquipmentCursed);
                    Message(string.Format(TermDefinition.DungeonPage.EquipCursedFormat, name));
                    break;
                default:
                    Message(string.Format(TermDefinition.DungeonPage.EquipFormat, name));
                    break;
            }
        }

        #endregion

        #region メニュー

        private DialogGroup Dialogs { get { return this.GetDialogGroup(); } }

        /// <summary>
        /// The stairs: down to the next floor, or, on the bottom floor, out of the dungeon.
        /// </summary>
        private IEnumerator ConfirmStairs()
        {
            // The same prompt serves the bottom floor, with the wording of leaving the dungeon; no
            // answer leaves the player on the stairs.
            var task = Dialogs.ShowAsync(IsBottomFloor ? TermDefinition.DungeonPage.ConfirmDungeonComplete : TermDefinition.DungeonPage.ConfirmDownStairs, CommonDialogMode.YesNo);
            yield return task;
            if (task.Result)
            {
                yield return MoveNextFloor();
            }
        }

        private IEnumerator ShowMenu()
        {
            var task = Dialogs.ShowAsync<DungeonMenuDialogResult>(Factory.CreateDungeonMenu(IsTutorialDungeon));
            yield return task;
            // A dismissed menu makes no act.
            if (task.Result == null)
                yield break;
            switch (task.Result.Type)
            {
                case DungeonMenuType.ShowFoot:
                    yield return ShowFoot();
                    break;
                case DungeonMenuType.ShowStatus:
                    // Exp still needed for the next level; the dialog gets at least 0.
                    var nextExp = MasterGetter.PlayerExpTable.GetExpRequipedToLevel(Player.LevelValue + 1) - Player.Exp;
                    yield return Dialogs.ShowAsync(Factory.CreateDungeonCharacterStatus(Player, DungeonTurnCount, Math.Max(0, nextExp), _playTimer, _dungeon.CharacterMaster.Actor.PortraitPath));
                    break;
                case DungeonMenuType.ShowMessageHistory:
                    yield return Dialogs.ShowAsync(Factory.CreateDungeonMessageHistory(_messageLog.History));
                    break;
                case DungeonMenuType.ShowSettings:
                    yield return Dialogs.ShowAsync(Factory.CreateDungeonSetting());
                    break;
                case DungeonMenuType.ShowEnemyGallery:
                    yield return Dialogs.ShowAsync(Factory.CreateGallerySelection(GalleryMasterType.EnemyCharacter, _achievementRecorder));
                    break;
                case DungeonMenuType.ShowItemGallery:
                    yield return Dialogs.ShowAsync(Factory.CreateGallerySelection(GalleryMasterType.Item, _achievementRecorder));
                    break;
                case DungeonMenuType.ShowEquipmentGallery:
                    yield return Dialogs.ShowAsync(Factory.CreateGallerySelection(GalleryMasterType.Equipment, _achievementRecorder));
                    break;
                case DungeonMenuType.ShowDungeonInterruption:
                    var interrupt = Dialogs.ShowAsync(TermDefinition.DungeonPage.ConfirmInterruption, CommonDialogMode.YesNo);
                    yield return interrupt;
                    if (interrupt.Result)
                    {
                        // The save comes before _isRunOver is set, because SaveInterruptionData
                        // writes nothing once the run is over.
                        SaveInterruptionData();
                        _dungeonResultManager.Interrupt();
                        _isRunOver = true;
                    }
                    break;
                case DungeonMenuType.ShowDungeonGiveUp:
                    yield return GiveUp();
                    break;
            }
        }

        private IEnumerator GiveUp()
        {
            // Puzzle and boss-rush dungeons ask once; any other dungeon asks a second time before
            // giving up.
            var message = IsPuzzleDungeon ? TermDefinition.DungeonPage.ConfirmGiveUpPuzzle
                : IsBossRushDungeon ? TermDefinition.DungeonPage.ConfirmGiveUpBossRush : TermDefinition.DungeonPage.ConfirmGiveUp;
            var task = Dialogs.ShowAsync(message, CommonDialogMode.YesNo);
            yield return task;
            if (!task.Result)
                yield break;
            if (!IsPuzzleDungeon && !IsBossRushDungeon)
            {
                var again = Dialogs.ShowAsync(TermDefinition.DungeonPage.ConfirmGiveUpAgain, CommonDialogMode.YesNo);
                yield return again;
                if (!again.Result)
                    yield break;
            }
            FinishRun(DungeonResultType.Retreat);
        }

        /// <summary>
        /// The bag (or the crystals): the chosen item's operations, then the act they make.
        /// </summary>
        private IEnumerator ShowItems(bool isCrystal)
        {
            // Only an empty bag is refused; the crystal list opens even with no crystals.
            if (!isCrystal && !Player.Items.Any())
            {
                Message(TermDefinition.DungeonPage.BaggageIsEmpty);
                yield break;
            }
            var selection = Dialogs.ShowAsync<DungeonItemSelectionDialogResult>(Factory.CreateDungeonItemSelection(Player, isCrystal, 1f));
            yield return selection;
            if (selection.Result.Type == DungeonItemSelectionDialogResult.ResultType.ShowFoot)
            {
                yield return ShowFoot();
                yield break;
            }
            if (selection.Result.Type != DungeonItemSelectionDialogResult.ResultType.SelectItem)
                yield break;
            var item = selection.Result.SelectedItem;
            // Crystals skip the operation menu: one that targets another item goes to target
            // selection, any other is used at once.
            if (item.IsCrystal)
            {
                var mode = GetTargetSelectionMode(item);
                if (mode.HasValue)
                    yield return ApplyToItem(item, mode.Value);
                else
                    AddActByRecord(new PlayerActRecord(PlayerActType.UseOwnItem, Player.Dir, item.Id));
                yield break;
            }
            var operation = Dialogs.ShowAsync<ItemActionType>(Factory.CreateDungeonItemOperation(Player, item, true, () => FindFieldItem(Player.Loc)));
            yield return operation;
            yield return DoItemAction(operation.Result, item, null);
        }

        /// <summary>
        /// What lies under the player: an item's operations, a trap's, the stairs, or the tips.
        /// </summary>
        private IEnumerator ShowFoot()
        {
            // The foot is checked in order: an item, then a discovered trap, then the stairs, then
            // tips.
            var foot = FindFieldItem(Player.Loc);
            var trap = FindFieldTrap(Player.Loc);
            var tips = FindFieldTips(Player.Loc);
            if (foot != null)
            {
                var operation = Dialogs.ShowAsync<ItemActionType>(Factory.CreateDungeonItemOperation(Player, foot.Item, false, () => FindFieldItem(Player.Loc)));
                yield return operation;
                yield return DoItemAction(operation.Result, foot.Item, foot);
            }
            else if (trap != null && trap.IsDiscovered)
            {
                var operation = Dialogs.ShowAsync<TrapActionType>(Factory.CreateDungeonTrapOperation(trap.Trap));
                yield return operation;
                if (operation.Result == TrapActionType.Fire)
                    AddActByRecord(new PlayerActRecord(PlayerActType.FireTrapByFootCommand, Player.Dir));
            }
            else if (Player.Loc == Floor.StairsLoc)
            {
                yield return ConfirmStairs();
            }
            else if (tips != null)
            {
                // Reading tips from the foot menu takes no turn.
                yield return Dialogs.ShowAsync(Factory.CreateDungeonTips(tips.TipsMaster));
                // The tips are removed once read.
                RemoveFieldTips(tips);
            }
            else
            {
                Message(TermDefinition.DungeonPage.ThereIsNothingOnYourFeet);
            }
        }

        private IEnumerator DoItemAction(ItemActionType action, DungeonItem item, FieldItemContentModel foot)
        {
            switch (action)
            {
                case ItemActionType.Use:
                    // A foot item is used directly; a bag item that targets another item goes
                    // through target selection first.
                    if (foot != null)
                        AddActByRecord(new PlayerActRecord(PlayerActType.UseFootItem, Player.Dir));
                    else if (GetTargetSelectionMode(item).HasValue)
                        yield return ApplyToItem(item, GetTargetSelectionMode(item).Value);
                    else
                        AddActByRecord(new PlayerActRecord(PlayerActType.UseOwnItem, Player.Dir, item.Id));
                    break;
                case ItemActionType.Throw:
                    AddActByRecord(foot != null ? new PlayerActRecord(PlayerActType.ThrowFootItem, Player.Dir) : new PlayerActRecord(PlayerActType.ThrowOwnItem, Player.Dir, item.Id));
                    break;
                case ItemActionType.Put:
                    // Nothing can be put down where an item, trap, water or the stairs already is.
                    if (FindFieldItem(Player.Loc) != null || !CanPlaceItemUnderPlayer())
                        Message(TermDefinition.DungeonPage.CanNotPutItem);
                    else
                        AddActByRecord(new PlayerActRecord(PlayerActType.PutOwnItem, Player.Dir, item.Id));
                    break;
                case ItemActionType.Take:
                    AddActByRecord(new PlayerActRecord(PlayerActType.TakeFootItem, Player.Dir));
                    break;
                case ItemActionType.Exchange:
                    // Gold lying at the player's feet cannot be swapped.
                    if (FindFieldItem(Player.Loc).Item.IsGold)
                        Message(TermDefinition.DungeonPage.CanNotSwapGold);
                    else
                        AddActByRecord(new PlayerActRecord(PlayerActType.SwapFootItem, Player.Dir, item.Id));
                    break;
                case ItemActionType.Identify:
                    // The first identify item found in the bag is used on the chosen item; without
                    // one nothing happens.
                    var scroll = Player.FindItem(SkillType.IdentifyItem);
                    if (scroll != null)
                        AddActByRecord(foot != null
                            ? new PlayerActRecord(PlayerActType.IdentifyFootItemByOwnItem, Player.Dir, scroll.Id)
                            : new PlayerActRecord(PlayerActType.ApplyOwnItemByOwnItem, Player.Dir, scroll.Id, item.Id));
                    break;
            }
        }

        private bool CanPlaceItemUnderPlayer()
        {
            return Player.Loc != Floor.StairsLoc && FindFieldTrap(Player.Loc) == null && !Floor.Map.IsWaterCell(Player.Loc);
        }

        /// <summary>
        /// The items used on another item of the bag, and on which.
        /// </summary>
        private static DungeonItemOperationMode? GetTargetSelectionMode(DungeonItem item)
        {
            switch (item.SkillId)
            {
                case SkillType.IdentifyItem: return DungeonItemOperationMode.IdentifyItem;
                case SkillType.RemoveCurse: return DungeonItemOperationMode.RemoveCurse;
                case SkillType.RepairEquipment: return DungeonItemOperationMode.RepairEquipment;
                case SkillType.CrystalRedrawBonusAbility: return DungeonItemOperationMode.RedrawBonusAbility;
                case SkillType.CrystalIncreaseUsageCountForWand: return DungeonItemOperationMode.IncreaseUsageCountForWand;
                default: return null;
            }
        }

        private static bool IsTarget(DungeonItemOperationMode mode, DungeonItem target)
        {
            switch (mode)
            {
                case DungeonItemOperationMode.IdentifyItem: return target.IsUnidentified;
                case DungeonItemOperationMode.RemoveCurse: return target.IsCursed;
                case DungeonItemOperationMode.IncreaseUsageCountForWand: return target.IsWand;
                // The remaining modes, repair and redraw, target weapons and shields.
                default: return target.IsWeapon || target.IsShield;
            }
        }

        /// <summary>
        /// An item used on another item of the bag: the target is chosen first.
        /// </summary>
        private IEnumerator ApplyToItem(DungeonItem item, DungeonItemOperationMode mode)
        {
            // Crystals may be targets too; the used item itself never is.
            var targets = Player.Items.Concat(Player.Crystals).Where(e => e != item && IsTarget(mode, e)).ToArray();
            if (targets.Length == 0)
            {
                Message(mode == DungeonItemOperationMode.IdentifyItem ? TermDefinition.DungeonPage.YouDoNotHaveUnidentifiedItem
                    : mode == DungeonItemOperationMode.IncreaseUsageCountForWand ? TermDefinition.DungeonPage.YouDoNotHaveTargetedWand
                    : TermDefinition.DungeonPage.YouDoNotHaveCursedItem);
                yield break;
            }
            var target = Dialogs.ShowAsync<DungeonItem>(Factory.CreateDungeonTargetItemSelection(mode, targets));
            yield return target;
            if (target.Result != null)
            {
                AddActByRecord(new PlayerActRecord(PlayerActType.ApplyOwnItemByOwnItem, Player.Dir, item.Id, target.Result.Id));
            }
        }

        #endregion

        #region 死亡・終了

        /// <summary>
        /// When the player has fallen: an item of revival brings the player back; the tutorial
        /// always does; a puzzle floor may be tried again; otherwise the run is over.
        /// </summary>
        private IEnumerator OnPlayerDied()
        {
            // Running acts finish before the death is handled.
            while (_actUpdater.WaitForRunningAct(this))
            {
                yield return null;
            }
            DungeonItem reviveItem;
            // A revive item saves the player, and the tutorial revives the player without one.
            if (Player.HasItem(SkillType.Revive, false, out reviveItem) || IsTutorialDungeon)
            {
                if (reviveItem != null)
                {
                    Player.RemoveItem(reviveItem);
                }
                Player.Revive();
                Player.Visible = true;
                yield return Player.EffectRevive(this);
                Player.PlayWalk();
                if (reviveItem != null)
                {
                    yield return MessageWithWait(string.Format(TermDefinition.DungeonPage.PlayerRevivedFormat, MessageManager.MessageItemName(reviveItem), Player.Name));
                }
                yield break;
            }

            Message(string.Format(TermDefinition.DungeonPage.DefeatPlayerMessageFormat, Player.Name));
            yield return Player.ActionDie(() => { });
            // A puzzle retry restores the floor-entry snapshot, takes it again for the next retry,
            // and marks the floor changed so the turn ends without EndTurn.
            if (IsPuzzleDungeon && !_replayManager.IsReplaying)
            {
                var retry = Dialogs.ShowAsync(TermDefinition.DungeonPage.ConfirmRetryPuzzle, CommonDialogMode.YesNo);
                yield return retry;
                if (retry.Result)
                {
                    var snapshot = _replayManager.Snapshot;
                    Restore(snapshot);
                    _replayManager.TakeSnapshot(snapshot);
                    _isFloorChanged = true;
                    yield break;
                }
                FinishRun(DungeonResultType.Retreat);
                yield break;
            }
            FinishRun(DungeonResultType.GameOver);
        }

        /// <summary>
        /// Ends the run: its result is kept for the end processing and the suspended state is
        /// dropped (a replay keeps nothing).
        /// </summary>
        private void FinishRun(DungeonResultType resultType)
        {
            // The run ends in either case; a replay stops here and writes no result.
            _isRunOver = true;
            if (_replayManager.IsReplaying)
                return;
            _playTimer.Stop();
            var data = new DungeonResultData(
                1, resultType, _dungeonMaster.Id, DungeonTurnCount, FloorTurnCount, FloorNumber, (int)_playTimer.ElapsedTime.TotalSeconds,
                _lapRecordsSeconds.ToArray(), _isStartFromCheckpoint, CreateResultOutlineMessage(resultType), _usedItems.ToArray(),
                _dungeon.CharacterMaster.Id, Player.ToInterruptionData(_replayManager), _achievementRecorder.Achievements.ToArray(),
                _initialItemIdCounter, _replayManager.ToReplayData());
            _dungeonResultManager.Write(data);
            // The suspended state is deleted so the finished run cannot be resumed.
            _interruptionManager.Delete();
        }

        private string CreateResultOutlineMessage(DungeonResultType resultType)
        {
            var dungeonName = _dungeonMaster.DungeonName;
            switch (resultType)
            {
                case DungeonResultType.GameClear:
                case DungeonResultType.Clear:
                    return string.Format(TermDefinition.AdventureResultDetailDialog.ClearDungeonFormat, dungeonName);
                case DungeonResultType.GameOver:
                    break;
                default:
                    return string.Format(TermDefinition.AdventureResultDetailDialog.EscapeDungeonFormat, dungeonName, FloorNumber);
            }
            var cause = Player.DeathReason;
            // Without a recorded cause the enemy wording is used with an empty name.
            var causeName = cause == null ? string.Empty : cause.SourceName;
            string format;
            switch (cause == null ? CauseType.Enemy : cause.Type)
            {
                case CauseType.Enemy: format = TermDefinition.AdventureResultDetailDialog.EnemyDefeatPlayerFormat; break;
                case CauseType.Hunger: format = TermDefinition.AdventureResultDetailDialog.HungerDefeatPlayerFormat; break;
                case CauseType.Poison: format = TermDefinition.AdventureResultDetailDialog.PoisonDefeatPlayerFormat; break;
                case CauseType.Trap: format = TermDefinition.AdventureResultDetailDialog.TrapDefeatPlayerFormat; break;
                case CauseType.ItemFood: format = TermDefinition.AdventureResultDetailDialog.FoodDefeatPlayerFormat; break;
                case CauseType.ItemPotion: format = TermDefinition.AdventureResultDetailDialog.PotionDefeatPlayerFormat; break;
                case CauseType.ItemMagic: format = TermDefinition.AdventureResultDetailDialog.MagicDefeatPlayerFormat; break;
                case CauseType.ItemWand: format = TermDefinition.AdventureResultDetailDialog.WandDefeatPlayerFormat; break;
                default: format = TermDefinition.AdventureResultDetailDialog.DefeatPlayerFormat; break;
            }
            return string.Format(format, dungeonName, FloorNumber, causeName);
        }

        /// <summary>
        /// What the kept result brings home. A clear or an escape with all items keeps the bag
        /// (crystals stay in the dungeon), an escape with equipment keeps what was equipped, one
        /// with weapon and shield (or the salvation) only those; a defeat or giving up keeps
        /// nothing. Cursed equipment comes back taken off. The adventure result saves a clear
        /// as Clear.
        /// </summary>
        public static DungeonResult GetDungeonResult(MasterRepository masters, DungeonResultType resultType, DungeonResultManager dungeonResultManager, DungeonMaster master)
        {
            var data = dungeonResultManager.ResultData;
            var player = data.PlayerInterruptionData;
            player.SetRepository(masters);
            // Crystals are left out of everything brought home.
            var items = player.Items.EmptyIfNull().Select(e => e.Item).Where(e => masters.GetItem(e.ItemMasterId).Type != ItemCategoryType.Crystal).ToArray();
            var equippedIds = player.EquipmentItemIds.EmptyIfNull().ToArray();
            IEnumerable<Item> baggage;
            switch (resultType)
            {
                case DungeonResultType.GameClear:
                case DungeonResultType.Clear:
                case DungeonResultType.EscapeWithAllItems:
                    baggage = items;
                    break;
                case DungeonResultType.EscapeWithOnlyEquipments:
                    baggage = items.Where(e => equippedIds.Contains(e.Id));
                    break;
                case DungeonResultType.EscapeWithOnlyWeaponAndShield:
                case DungeonResultType.Salvation:
                    // Only the equipped weapon and shield that exist come home.
                    baggage = new[] { player.EquippedWeapon, player.EquippedShield }.Where(e => e != null);
                    break;
                default:
                    baggage = Enumerable.Empty<Item>();
                    break;
            }
            var baggageItems = baggage.ToArray();
            var equipped = baggageItems.Where(e => equippedIds.Contains(e.Id)).ToArray();
            var isClear = resultType == DungeonResultType.GameClear || resultType == DungeonResultType.Clear;
            var adventureResult = new AdventureResult(
                dungeonMasterId: data.DungeonId,
                characterMasterId: data.PlayerCharacterMasterId,
                resultType: isClear ? DungeonResultType.Clear : resultType,
                resultContent: data.ResultOutlineMessage,
                level: player.Level,
                exp: player.Exp,
                maxHp: player.MaxHp,
                power: player.Power,
                maxPower: player.MaxPower,
                gold: player.Gold,
                weapon: ToRewardItem(player.EquippedWeapon),
                shield: ToRewardItem(player.EquippedShield),
                accessory: ToRewardItem(player.EquippedAccessory),
                elapsedTurns: data.DungeonTurnCount,
                elapsedSeconds: data.ElapsedTime,
                completedFloorNumber: isClear ? data.FloorNumber : data.FloorNumber - 1,
                lapRecordsSeconds: data.LapRecordsSeconds,
                score: player.Exp + player.Gold,
                isSkinDiving: player.IsSkinDiving,
                isStartFromCheckpoint: data.IsStartFromCheckpoint,
                date: DateTimeOffset.Now,
                isBoostedInternal: player.IsBoosting,
                headgear: player.EquippedHeadgearMasterId,
                @sealed: isClear ? player.Sealing : null);
            adventureResult.SetRepository(masters);
            // Equipped items are split into those that stay equipped and the cursed ones that come
            // back taken off.
            return new DungeonResult(resultType, adventureResult, baggageItems,
                equipped.Where(e => !e.IsCursed).Select(e => e.Id).ToArray(),
                equipped.Where(e => e.IsCursed).Select(e => e.Id).ToArray(), data.GalleryAchievements.EmptyIfNull().ToArray());
        }

        private static RewardItem ToRewardItem(Item item)
        {
            return item == null ? null : new RewardItem(item.ItemMasterId, item.Value);
        }

        #endregion

        #region 中断データ

        private void SaveInterruptionData()
        {
            // Replays, finished runs and runs without an interruption manager are not saved.
            if (_replayManager.IsReplaying || _isRunOver || _interruptionManager == null)
                return;
            _interruptionManager.Write(ToInterruptionData(), _replayManager);
        }

        /// <summary>
        /// The run as it stands: enough to build the same floor and state again.
        /// </summary>
        public DungeonInterruptionData ToInterruptionData()
        {
            return new DungeonInterruptionData(
                Player.ToInterruptionData(_replayManager),
                GetEnemies().Select(e => e.ToInterruptionData()).ToArray(),
                _fieldTips.Select(e => e.ToInterruptionData()).ToArray(),
                _dungeonMaster.Id,
                _dungeon.CharacterMaster.Id)
            {
                // Field items and their cells are saved as two parallel arrays, each cell encoded
                // by Loc as Row * 1000 + Col, so (12, 34) is stored as 12034.
                FloorNumber = FloorNumber,
                FloorGenerationRandomSeed = _runSeed,
                FloorTurnCount = FloorTurnCount,
                DungeonTurnCount = DungeonTurnCount,
                ElapsedSeconds = (int)_playTimer.ElapsedTime.TotalSeconds,
                FieldItems = _fieldItems.Select(e => e.Item.ToInterruptionData()).ToArray(),
                FieldItemLocs = _fieldItems.Select(e => e.Loc.ToInterruptionData()).ToArray(),
                Traps = _fieldTraps.Select(e => e.ToInterruptionData()).ToArray(),
                Minimap = Floor.Map.ToMinimapInterruptionData(),
                LapRecordsSeconds = _lapRecordsSeconds.ToArray(),
                UsedItems = _usedItems.ToArray(),
                IsStartFromCheckpoint = _isStartFromCheckpoint,
                InitialItemIdCounter = _initialItemIdCounter,
            };
        }

        /// <summary>
        /// Builds the saved run again: the dungeon, the player with its bag and equipment, and the
        /// floor from its seed with the saved enemies, items, traps and tips.
        /// </summary>
        private void Restore(DungeonInterruptionData data)
        {
            var master = Masters.GetDungeon(data.DungeonId);
            var characterMaster = Masters.GetCharacter(data.PlayerCharacterMasterId);
            CreateDungeon(master, characterMaster, data.FloorGenerationRandomSeed, data.FloorNumber);
            FloorTurnCount = data.FloorTurnCount;
            DungeonTurnCount = data.DungeonTurnCount;
            // A timer already running, as on a puzzle retry, keeps running from the saved time.
            var isTimerRunning = _playTimer != null && _playTimer.IsRunning;
            _playTimer = new PlayTimer(TimeSpan.FromSeconds(data.ElapsedSeconds));
            if (isTimerRunning)
            {
                _playTimer.Start();
            }
            _lapRecordsSeconds.Clear();
            _lapRecordsSeconds.AddRange(data.LapRecordsSeconds.EmptyIfNull());
            _usedItems.Clear();
            _usedItems.AddRange(data.UsedItems.EmptyIfNull());
            _isStartFromCheckpoint = data.IsStartFromCheckpoint;
            _initialItemIdCounter = data.InitialItemIdCounter;
            // Item ids restart from the saved counter so rebuilt items keep their ids.
            DungeonItemFactory.ResetInstanceIds(_initialItemIdCounter);

            var p = data.Player;
            CreatePlayer(characterMaster, new HpData(p.Hp, p.MaxHp), new SatietyData(p.Satiety, p.MaxSatiety), p.SatietyInternal, p.Power, p.MaxPower,
                p.Exp, p.Gold, Loc.From(p.Loc), p.Dir, p.IsSkinDiving, p.IdentifiedItemMasterIds.EmptyIfNull().ToArray(), p.HpNaturalHealingFraction,
                p.IsBoosting == true ? master.BoostAbility : null, p.Sealing ?? SealType.All);
            Player.RestoreStatus(p.StatusData, p.DoubleSpeedStep);
            // The saved bag and equipped ids are brought in as a new run's bag is.
            BringItems(p.Items.EmptyIfNull().Select(e => e.Item), p.EquipmentItemIds.EmptyIfNull());
            if (p.EquippedHeadgearMasterId.HasValue)
            {
                Player.EquipHeadgear(Masters.GetItem(p.EquippedHeadgearMasterId.Value));
            }

            // The same salt as BuildFloor is used for the floor's rebuilding.
            Random = CreateTurnRandom(0x27D4EB2Fu);
            _popupEnemyManager = new PopupEnemyManager(MasterGetter, _dungeon.FloorId);
            // Floors 0 and below come from the debug floor creator; others are restored by the
            // floor builder from the saved minimap.
            var floor = FloorNumber <= 0
                ? FloorBuilder.DebugFloorCreator.CreateFloor(FloorNumber, Player, data.Minimap, this).Floor
                : new FloorBuilder.FloorBuilder(_dungeon, _popupEnemyManager, MasterGetter, Random).Restore(data.Minimap, this);
            var enemies = data.Enemies.EmptyIfNull().Select(e => EnemyFactory.Create(e, DungeonSettingMaster)).ToArray();
            // Each saved item is paired with its cell by position, so FieldItems and FieldItemLocs
            // must keep the same order.
            var items = data.FieldItems.EmptyIfNull().Select((e, i) => FieldItemFactory.CreateWithDiscovered(
                DungeonItemFactory.CreateFromItem(e.Item, Masters.GetItem(e.Item.ItemMasterId), DungeonItemIdentificationFlags), Loc.From(data.FieldItemLocs[i]), false)).ToArray();
            var traps = data.Traps.EmptyIfNull().Select(e => FieldTrapFactory.Create(e, Masters.GetTrap(e.TrapId))).ToArray();
            var tips = data.Tips.EmptyIfNull().Select(e => new FieldTips(MasterGetter.FindTipsMaster(e.TipsId), Loc.From(e.Loc))).ToArray();
            // The player is set down on its restored cell.
            SetFloor(floor, Player.Loc, enemies, items, traps, tips);
        }

        #endregion

        #region オープニング・エンディング・遠征

        /// <summary>
        /// The opening before the tutorial: its drama at the entrance, then the fairy's scene.
        /// </summary>
        public IEnumerator StartOpeningAsync(DungeonPageModel model, InterruptionManager interruptionManager, CancellationToken ct)
        {
            // Scenes run with a fresh ReplayManager and no result manager, so nothing they do is
            // saved.
            Setup(model, interruptionManager, new ReplayManager(), null, ct);
            SetUpStage(Masters.DungeonSettingMaster.TutorialCharacterMasterId);
            yield return RunStageAct(new ActPlayerOpening(Player, ct), ActUpdateResultType.OpeningFinished);
            yield return new DungeonOpeningEvent(Player, ct).RunEventAsync(this);
            model.DungeonModel.SetOpeningRead();
            ClearFloor();
        }

        /// <summary>
        /// The ending, with the character in the equipment brought home.
        /// </summary>
        public IEnumerator StartEndingAsync(DungeonPageModel model, InterruptionManager interruptionManager, int characterMasterId, int[] equippedItemIds, Item[] baggageItems, CancellationToken ct)
        {
            Setup(model, interruptionManager, new ReplayManager(), null, ct);
            SetUpStage(characterMasterId);
            BringItems(baggageItems, equippedItemIds);
            yield return RunStageAct(new ActPlayerEnding(Player, ct), ActUpdateResultType.EndingFinished);
            model.DungeonModel.SetEndingRead();
            ClearFloor();
        }

        /// <summary>
        /// The end of an expedition: the character finds the reward.
        /// </summary>
        public Task StartExpeditionAsync(DungeonPageModel model, ExpeditionResult expeditionResult, InterruptionManager interruptionManager, CancellationToken ct)
        {
            Setup(model, interruptionManager, new ReplayManager(), null, ct);
            var characterMaster = expeditionResult.Character == null ? null : expeditionResult.Character.CharacterMaster;
            SetUpStage(characterMaster != null ? characterMaster.Id : Masters.DungeonSettingMaster.TutorialCharacterMasterId);
            // The expedition runs as a Task with the given token instead of as a coroutine of the
            // caller.
            return TaskHelper.StartCoroutine(RunExpedition(expeditionResult), ct);
        }

        private IEnumerator RunExpedition(ExpeditionResult expeditionResult)
        {
            this.Play(SoundEffects.ExpeditionStart);
            yield return RunStageAct(new ActPlayerExpedition(Player, expeditionResult), ActUpdateResultType.ExpeditionItemGot);
            ClearFloor();
        }

        /// <summary>
        /// A scene's stage: the tutorial dungeon's debug floor (floor 0) with the character on it,
        /// and no HUD.
        /// </summary>
        private void SetUpStage(int characterMasterId)
        {
            var dungeonId = _model.DungeonModel.FindTutorialDungeonMasterId();
            // Without a tutorial dungeon the first dungeon in the masters is used.
            var master = dungeonId.HasValue ? Masters.GetDungeon(dungeonId.Value) : Masters.Dungeon.Items.First();
            var characterMaster = Masters.GetCharacter(characterMasterId);
            // Seed 0 and floor 0 give the scene's stage.
            CreateDungeon(master, characterMaster, 0, 0);
            _playTimer = new PlayTimer(TimeSpan.Zero);
            CreateNewPlayer(characterMaster, 1);
            BuildFloor();
            HideUi();
        }

        private IEnumerator RunStageAct(ActPlayerBase act, ActUpdateResultType endResult)
        {
            _actUpdater.Add(act);
            while (true)
            {
                var result = _actUpdater.Update(Player, _enemies, _fieldItems, Floor, _strategy, _squallEventManager, _guardianEventManager, this);
                // The stage act runs until it reports its own end result or the queue is finished.
                if (result == endResult || result == ActUpdateResultType.Finished)
                    yield break;
                yield return null;
            }
        }

        /// <summary>
        /// The credits of the ending, in the libretto of the player's character.
        /// </summary>
        public IEnumerator PlayEndingDrama(CancellationToken ct)
        {
            return PlayDrama(DramaCategory.CreditFinish, 1, ct);
        }

        private void OnPlayerStatusChanged(StatusType statusType)
        {
            // Status callbacks can come before any floor exists; they are ignored then.
            if (Floor == null)
                return;
            UpdateSpotlight(Player.Loc);
            UpdateEnemyVisible();
        }

        #endregion
    }
}
