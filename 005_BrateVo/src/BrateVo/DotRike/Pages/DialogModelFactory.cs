/*
 * Builds the view models for the game's dialogs, one new instance per call. A factory is built
 * around a single GameModel. The shortcut properties read each sub-model (dungeon, items, options,
 * shop, gallery and so on) from that GameModel at the moment they are used. Each Create method
 * combines those sub-models and the master repository with the caller's arguments and passes them
 * to the matching dialog model's constructor. Nothing is cached or tracked after a model is
 * returned, so calls can come in any order. A few Create methods hand over the whole GameModel
 * rather than pieces of it.
 */
namespace BrateVo.DotRike.Pages
{
	using System;
	using System.Collections.Generic;
	using BrateVo.DotRike.Development;
	using BrateVo.DotRike.Game;
	using BrateVo.DotRike.Game.Children;
	using BrateVo.DotRike.Pages.Dungeon;
	using BrateVo.DotRike.Pages.Home;
	using BrateVo.DotRike.Pages.Ranch;

	/// <summary>
	/// Apart from the GameModel reference the factory keeps no state. Each Create method only
	/// forwards values and constructs a model, with no validation of its arguments.
	/// </summary>
	public class DialogModelFactory
	{
		/// <summary>
		/// The game is stored without a null check. With a null game, construction succeeds, but
		/// any shortcut property throws NullReferenceException, and so does any Create method that
		/// reads one.
		/// </summary>
		public DialogModelFactory(GameModel game)
		{
			this.Game = game;
		}

		/// <summary>
		/// Only the constructor assigns this, because the setter is private, so callers outside the
		/// class cannot rebind the factory to another GameModel.
		/// </summary>
		public GameModel Game { get; private set; }

		/// <summary>
		/// These expression-bodied properties are evaluated again on every access. If the GameModel
		/// replaces a sub-model, later Create calls get the new one, not a value captured at
		/// construction.
		/// </summary>
		public DungeonModel DungeonModel => this.Game.DungeonModel;

		public ReadDramaModel ReadDramaModel => this.Game.ReadDramaModel;

		public ItemModel ItemModel => this.Game.ItemModel;

		public ExpeditionModel ExpeditionModel => this.Game.ExpeditionModel;

		public CharacterModel CharacterModel => this.Game.CharacterModel;

		public OptionModel OptionModel => this.Game.OptionModel;

		public ProductModel ProductModel => this.Game.ProductModel;

		public ShopModel ShopModel => this.Game.ShopModel;

		public GalleryModel GalleryModel => this.Game.GalleryModel;

		public HomeModel HomeModel => this.Game.HomeModel;

		public BackupModel BackupModel => this.Game.BackupModel;

		/// <summary>
		/// The shared master data that most Create methods below pass on for lookups.
		/// </summary>
		public MasterRepository Masters => this.Game.Masters;

		/// <summary>
		/// The debug dialogs take only what they need: master data for the drama and tips tests,
		/// the full GameModel plus live in-game objects for the dungeon and info dialogs, and
		/// nothing from the game for the range editor.
		/// </summary>
		public DebugDramaTestDialogModel CreateDebugDramaTest()
		{
			return new DebugDramaTestDialogModel(this.Masters);
		}

		public DebugDungeonDialogModel CreateDebugDungeon(InGame.MainSystem sys, InGame.Dungeon dungeon)
		{
			return new DebugDungeonDialogModel(this.Game, sys, dungeon);
		}

		public DebugInfoDialogModel CreateDebugInfo(DebugInfoViewModel debugInfo)
		{
			return new DebugInfoDialogModel(this.Game, debugInfo);
		}

		/// <summary>
		/// val1 is required and val2 is declared nullable. Both are forwarded unchanged, together
		/// with the two texts.
		/// </summary>
		public DebugRangeEditorDialogModel CreateDebugRangeEditor(string title, string description, RangedValue val1, RangedValue? val2)
		{
			return new DebugRangeEditorDialogModel(title, description, val1, val2);
		}

		public DebugTipsTestDialogModel CreateDebugTipsTest()
		{
			return new DebugTipsTestDialogModel(this.Masters);
		}

		/// <summary>
		/// The achievement flags from before and after, keyed by achievement type, are forwarded
		/// untouched. No comparison between them is made here.
		/// </summary>
		public AchievementAnimationDialogModel CreateAchievementAnimation(
			Dictionary<DungeonAchievementType, bool> prevAchievement,
			Dictionary<DungeonAchievementType, bool> nowAchievement)
		{
			return new AchievementAnimationDialogModel(prevAchievement, nowAchievement);
		}

		public AchievementDetailDialogModel CreateAchievementDetail(Dictionary<DungeonAchievementType, bool> achievement)
		{
			return new AchievementDetailDialogModel(achievement);
		}

		/// <summary>
		/// Every value here comes from the caller: turn count, next-experience value, timer and
		/// actor path. No game sub-model is consulted.
		/// </summary>
		public DungeonCharacterStatusDialogModel CreateDungeonCharacterStatus(InGame.Player player, int dungeonTurnCount, int nextExp, InGame.PlayTimer playTimer, string actorPath)
		{
			return new DungeonCharacterStatusDialogModel(player, dungeonTurnCount, nextExp, playTimer, actorPath);
		}

		public DungeonMenuDialogModel CreateDungeonMenu(bool isTutorial)
		{
			return new DungeonMenuDialogModel(isTutorial);
		}

		/// <summary>
		/// The caller supplies the equipped test as a delegate and the cursed state as a bool, so
		/// this factory needs no access to equipment data.
		/// </summary>
		public DungeonSalvagedItemDialogModel CreateDungeonSalvagedItem(IEnumerable<Item> items, Func<Item, bool> isEquipped, bool isEquippedItemCursed)
		{
			return new DungeonSalvagedItemDialogModel(items, isEquipped, isEquippedItemCursed);
		}

		/// <summary>
		/// This overload is driven by an explicit operation mode. The next one takes an isPutting
		/// flag and a delegate for the foot item. That delegate is forwarded uninvoked, so the item
		/// is fetched only when the dialog model calls it, not fixed at creation.
		/// </summary>
		public DungeonItemOperationDialogModel CreateDungeonItemOperation(
			DungeonItemOperationMode mode,
			InGame.Player player,
			InGame.DungeonItem item)
		{
			return new DungeonItemOperationDialogModel(mode, player, item);
		}

		public DungeonItemOperationDialogModel CreateDungeonItemOperation(
			InGame.Player player,
			InGame.DungeonItem item,
			bool isPutting,
			Func<InGame.FieldItemContentModel> getFootItem)
		{
			return new DungeonItemOperationDialogModel(player, item, isPutting, getFootItem);
		}

		/// <summary>
		/// Unlike the other dungeon item dialogs, retrieval also receives the master repository.
		/// </summary>
		public DungeonItemRetrievalDialogModel CreateDungeonItemRetrieval(Item[] items)
		{
			return new DungeonItemRetrievalDialogModel(items, this.Masters);
		}

		public DungeonItemSelectionDialogModel CreateDungeonItemSelection(InGame.Player player, bool isCrystal, float scrollPosition)
		{
			return new DungeonItemSelectionDialogModel(player, isCrystal, scrollPosition);
		}

		/// <summary>
		/// The two replay overloads differ only in whether a used item is passed in addition to the
		/// foot item.
		/// </summary>
		public DungeonItemSelectionReplayDialogModel CreateDungeonItemSelectionReplay(InGame.Player player, InGame.DungeonItem footItem)
		{
			return new DungeonItemSelectionReplayDialogModel(player, footItem);
		}

		public DungeonItemSelectionReplayDialogModel CreateDungeonItemSelectionReplay(InGame.Player player, InGame.DungeonItem useItem, InGame.DungeonItem footItem)
		{
			return new DungeonItemSelectionReplayDialogModel(player, useItem, footItem);
		}

		public DungeonMessageHistoryDialogModel CreateDungeonMessageHistory(IEnumerable<string[]> messages)
		{
			return new DungeonMessageHistoryDialogModel(messages);
		}

		public DungeonSettingDialogModel CreateDungeonSetting()
		{
			return new DungeonSettingDialogModel(this.OptionModel);
		}

		/// <summary>
		/// Three overloads forward to matching constructors: with an operation mode, with the items
		/// alone, or with the items plus an equipped test.
		/// </summary>
		public DungeonTargetItemSelectionDialogModel CreateDungeonTargetItemSelection(DungeonItemOperationMode mode, IEnumerable<InGame.DungeonItem> items)
		{
			return new DungeonTargetItemSelectionDialogModel(mode, items);
		}

		public DungeonTargetItemSelectionDialogModel CreateDungeonTargetItemSelection(IEnumerable<InGame.DungeonItem> items)
		{
			return new DungeonTargetItemSelectionDialogModel(items);
		}

		public DungeonTargetItemSelectionDialogModel CreateDungeonTargetItemSelection(IEnumerable<InGame.DungeonItem> items, Func<InGame.DungeonItem, bool> isEquipped)
		{
			return new DungeonTargetItemSelectionDialogModel(items, isEquipped);
		}

		public DungeonTipsDialogModel CreateDungeonTips(TipsMaster master, bool isSuppressible, bool isCancellable)
		{
			return new DungeonTipsDialogModel(master, isSuppressible, isCancellable);
		}

		/// <summary>
		/// This short overload leaves the suppressible and cancellable flags to whatever the
		/// single-argument constructor sets.
		/// </summary>
		public DungeonTipsDialogModel CreateDungeonTips(TipsMaster master)
		{
			return new DungeonTipsDialogModel(master);
		}

		public DungeonTrapOperationDialogModel CreateDungeonTrapOperation(InGame.Trap trap)
		{
			return new DungeonTrapOperationDialogModel(trap);
		}

		/// <summary>
		/// dungeonMasterId and selectedCharacterMasterId are nullable while baseCharacterMasterId
		/// is required. For example, CreateCharacterSelection(null, 3, null) forwards both nulls
		/// unchanged after the four shared sources.
		/// </summary>
		public CharacterSelectionDialogModel CreateCharacterSelection(int? dungeonMasterId, int baseCharacterMasterId, int? selectedCharacterMasterId)
		{
			return new CharacterSelectionDialogModel(
				this.Masters,
				this.CharacterModel,
				this.ItemModel,
				this.DungeonModel,
				dungeonMasterId,
				baseCharacterMasterId,
				selectedCharacterMasterId);
		}

		public CreditTitleDialogModel CreateCreditTitle(bool isAutomaticOnly)
		{
			return new CreditTitleDialogModel(isAutomaticOnly);
		}

		public DungeonCheckpointDialogModel CreateDungeonCheckpoint(int dungeonMasterId, Checkpoint checkpoint)
		{
			return new DungeonCheckpointDialogModel(this.Masters, dungeonMasterId, checkpoint);
		}

		/// <summary>
		/// Argument order differs between target constructors. Here the two ids come first and the
		/// shared models after, while CreateCharacterSelection puts the shared models first. A
		/// change must follow each constructor's own signature.
		/// </summary>
		public DungeonConfirmationDialogModel CreateDungeonConfirmation(int dungeonMasterId, int characterMasterId)
		{
			return new DungeonConfirmationDialogModel(dungeonMasterId, characterMasterId, this.Masters, this.ItemModel, this.DungeonModel);
		}

		public DungeonDetailDialogModel CreateDungeonDetail(DungeonMaster dungeonMaster)
		{
			return new DungeonDetailDialogModel(this.DungeonModel, dungeonMaster);
		}

		public DungeonSelectionDialogModel CreateDungeonSelection()
		{
			return new DungeonSelectionDialogModel(this.DungeonModel);
		}

		public ExpBoostDialogModel CreateExpBoost()
		{
			return new ExpBoostDialogModel(this.Masters, this.HomeModel);
		}

		public ExpeditionDetailDialogModel CreateExpeditionDetail(int expeditionMasterId)
		{
			return new ExpeditionDetailDialogModel(this.Masters, this.ItemModel, expeditionMasterId);
		}

		public ExpeditionProgressDialogModel CreateExpeditionProgress(CurrentExpedition currentExpedition)
		{
			return new ExpeditionProgressDialogModel(currentExpedition);
		}

		public ExpeditionResultDialogModel CreateExpeditionResult(Item rewardItem, ResultType resultType)
		{
			return new ExpeditionResultDialogModel(rewardItem, resultType);
		}

		public ExpeditionSelectionDialogModel CreateExpeditionSelection()
		{
			return new ExpeditionSelectionDialogModel(this.ExpeditionModel, this.Masters);
		}

		/// <summary>
		/// index and the content array pass through untouched. No bounds check happens here, so an
		/// index outside contentModels is not caught at this point.
		/// </summary>
		public EnemyGalleryDetailDialogModel CreateEnemyGalleryDetail(int index, EnemyGallerySelectionContentModel[] contentModels)
		{
			return new EnemyGalleryDetailDialogModel(index, contentModels);
		}

		public ItemGalleryDetailDialogModel CreateItemGalleryDetail(int index, ItemGallerySelectionContentModel[] contentModels)
		{
			return new ItemGalleryDetailDialogModel(index, contentModels);
		}

		public FavoriteMonstersDialogModel CreateFavoriteMonsters()
		{
			return new FavoriteMonstersDialogModel(this.GalleryModel);
		}

		public GalleryRewardDetailDialogModel CreateGalleryRewardDetail(GiftMaster giftMaster)
		{
			return new GalleryRewardDetailDialogModel(giftMaster);
		}

		/// <summary>
		/// This combines a caller-supplied achievement recorder with the gallery model and the
		/// masters.
		/// </summary>
		public GallerySelectionDialogModel CreateGallerySelection(GalleryMasterType type, InGame.DungeonAchievementRecorder dungeonAchievementRecorder)
		{
			return new GallerySelectionDialogModel(type, dungeonAchievementRecorder, this.GalleryModel, this.Masters);
		}

		public GotBreadDialogModel CreateGotBread(ItemMaster itemMaster)
		{
			return new GotBreadDialogModel(itemMaster);
		}

		public HeadgearDetailDialogModel CreateHeadgearDetail(ItemMaster itemMaster, int characterMasterId)
		{
			return new HeadgearDetailDialogModel(this.Masters, itemMaster, characterMasterId);
		}

		public HeadgearSelectionDialogModel CreateHeadgearSelection(int selectedCharacterMasterId)
		{
			return new HeadgearSelectionDialogModel(this.ItemModel, selectedCharacterMasterId);
		}

		public HomeItemOperationDialogModel CreateHomeItemOperation(Item item, bool canEquip, bool isEquipped, ItemStorageType selectionType)
		{
			return new HomeItemOperationDialogModel(this.ItemModel, item, canEquip, isEquipped, selectionType);
		}

		public HomeItemSelectionDialogModel CreateHomeItemSelection(ItemStorageType type, int? selectedCharacterMasterId)
		{
			return new HomeItemSelectionDialogModel(this.ItemModel, this.CharacterModel, type, selectedCharacterMasterId);
		}

		public HomeItemSellingDialogModel CreateHomeItemSelling(Item[] items)
		{
			return new HomeItemSellingDialogModel(this.ItemModel, items);
		}

		public HowToPlayDialogModel CreateHowToPlay(string title, DocumentItem[] items)
		{
			return new HowToPlayDialogModel(title, items);
		}

		public MedalDetailDialogModel CreateMedalDetail()
		{
			return new MedalDetailDialogModel(this.Masters, this.ItemModel, this.ShopModel);
		}

		public MemoriesDialogModel CreateMemories()
		{
			return new MemoriesDialogModel(this.Masters, this.GalleryModel);
		}

		public OneTimeGiftItemDialogModel CreateOneTimeGiftItem(GiftMaster giftMaster)
		{
			return new OneTimeGiftItemDialogModel(giftMaster);
		}

		public OptionMenuDialogModel CreateOptionMenu()
		{
			return new OptionMenuDialogModel(this.OptionModel, this.DungeonModel, this.HomeModel, this.Masters);
		}

		public PlayRecordDialogModel CreatePlayRecord()
		{
			return new PlayRecordDialogModel(this.Masters, this.DungeonModel, this.GalleryModel);
		}

		/// <summary>
		/// The confirmation and result format strings are forwarded as given. Nothing is formatted
		/// here.
		/// </summary>
		public PurchaseDialogModel CreatePurchase(ProductMaster master, string confirmationTextFormat, string resultTextFormat)
		{
			return new PurchaseDialogModel(this.ProductModel, master, confirmationTextFormat, resultTextFormat);
		}

		public PuzzleFloorSelectionDialogModel CreatePuzzleFloorSelection(int dungeonMasterId)
		{
			return new PuzzleFloorSelectionDialogModel(dungeonMasterId, this.DungeonModel, this.ItemModel);
		}

		public RankingSelectionDialogModel CreateRankingSelection()
		{
			return new RankingSelectionDialogModel(this.DungeonModel, this.ReadDramaModel);
		}

		public RewardListDialogModel CreateRewardList(RewardItemContentModel[] contents)
		{
			return new RewardListDialogModel(contents);
		}

		public SealedDetailDialogModel CreateSealedDetail(SealType sealType)
		{
			return new SealedDetailDialogModel(sealType);
		}

		public ChargeShopDialogModel CreateChargeShop(int characterMasterId)
		{
			return new ChargeShopDialogModel(this.ShopModel, characterMasterId);
		}

		public ShopDialogModel CreateShop(int characterMasterId)
		{
			return new ShopDialogModel(this.ShopModel, characterMasterId);
		}

		public ShopPurchaseDialogModel CreateShopPurchase(int shopMasterId, int characterMasterId)
		{
			return new ShopPurchaseDialogModel(this.Masters, this.ItemModel, this.ShopModel, shopMasterId, characterMasterId);
		}

		public SoundSettingDialogModel CreateSoundSetting()
		{
			return new SoundSettingDialogModel(this.OptionModel);
		}

		public SupportMenuDialogModel CreateSupportMenu(OptionMenuSupport optionMenuSupport)
		{
			return new SupportMenuDialogModel(optionMenuSupport);
		}

		public TicketShopDialogModel CreateTicketShop()
		{
			return new TicketShopDialogModel(this.Masters, this.ExpeditionModel);
		}

		/// <summary>
		/// ErrorDialog displays the title, description and close label when this model becomes its
		/// data context.
		/// </summary>
		public ErrorDialogModel CreateError(string title, string description, string closeBtnLabel)
		{
			return new ErrorDialogModel(title, description, closeBtnLabel);
		}

		/// <summary>
		/// ImageDialog later passes this image id to SetThumbnailImage to show the picture.
		/// </summary>
		public ImageDialogModel CreateImage(string description, int imageId)
		{
			return new ImageDialogModel(description, imageId);
		}

		/// <summary>
		/// The cloud play time and modified time are nullable and the local play time is not. All
		/// four are forwarded as given, together with the direction flag.
		/// </summary>
		public CloudSaveAndRestoreDialogModel CreateCloudSaveAndRestore(
			bool isSaveToCloud,
			TimeSpan? cloudPlayTime,
			DateTimeOffset? cloudModifiedTime,
			TimeSpan localPlayTime)
		{
			return new CloudSaveAndRestoreDialogModel(isSaveToCloud, cloudPlayTime, cloudModifiedTime, localPlayTime);
		}

		/// <summary>
		/// The caller passes in the localization manager. It is not taken from the GameModel.
		/// </summary>
		public LanguageSelectionDialogModel CreateLanguageSelection(LocalizationManager manager)
		{
			return new LanguageSelectionDialogModel(this.Masters, manager);
		}

		/// <summary>
		/// This receives the whole GameModel in addition to several of its sub-models, plus the
		/// caller's suspended-dungeon flag.
		/// </summary>
		public TitleSettingDialogModel CreateTitleSetting(bool isDungeonSuspended)
		{
			return new TitleSettingDialogModel(this.Game, this.OptionModel, this.DungeonModel, this.BackupModel, isDungeonSuspended);
		}

		public CommonInputDialogModel CreateCommonInput(string titleText, string defaultText)
		{
			return new CommonInputDialogModel(titleText, defaultText);
		}

		public AdventureResultDetailDialogModel CreateAdventureResultDetail(AdventureResult result, bool protectButtonEnabled)
		{
			return new AdventureResultDetailDialogModel(this.Masters, result, this.DungeonModel, protectButtonEnabled);
		}

		/// <summary>
		/// The replay variant omits protectButtonEnabled. Otherwise both pass the masters, the
		/// result and the dungeon model in the same order.
		/// </summary>
		public AdventureResultDetailReplayDialogModel CreateAdventureResultDetailReplay(AdventureResult result)
		{
			return new AdventureResultDetailReplayDialogModel(this.Masters, result, this.DungeonModel);
		}

		public AdventureResultLapRecordDialogModel CreateAdventureResultLapRecord(AdventureResult adventureResult)
		{
			return new AdventureResultLapRecordDialogModel(adventureResult);
		}

		public AdventureResultLapRecordReplayDialogModel CreateAdventureResultLapRecordReplay(AdventureResult adventureResult)
		{
			return new AdventureResultLapRecordReplayDialogModel(adventureResult);
		}

		public AdventureResultSelectionDialogModel CreateAdventureResultSelection(int dungeonMasterId, AdventureResult adventureResult)
		{
			return new AdventureResultSelectionDialogModel(this.DungeonModel, dungeonMasterId, adventureResult, this.Masters);
		}

		/// <summary>
		/// This parameterless overload supplies only the dungeon model and leaves out the dungeon
		/// id, the result and the masters.
		/// </summary>
		public AdventureResultSelectionDialogModel CreateAdventureResultSelection()
		{
			return new AdventureResultSelectionDialogModel(this.DungeonModel);
		}
	}
}
