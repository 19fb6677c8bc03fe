/*
 * Holds one id-keyed table per master kind and fills them through one of two LoadAsync routes. One
 * route makes a request per kind to the master API, and the other deserializes raw resource data
 * as arrays. Both fill the tables in the same order and then call Connect. Connect picks the
 * setting subtypes out of the game-setting table, gives every master this repository, and sets the
 * back-links from products to what unlocks or sells them. After that the object is read through
 * its properties and Get methods, and SetLanguageTerms is the only public call that changes a
 * table.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GeneratedCommon.Dependency;
using GeneratedCommon.Serialization;
using WelneLio.Resource;
using WelneLio.Inventories;

namespace BrateVo.DotRike
{
    /// <summary>
    /// The read-only master data of the game: one table of each master kind, looked up by id, and
    /// the game-setting masters. LoadAsync fills it from the master API and then hands the
    /// repository to every master, so their own look-ups (ItemMaster of an Item, ...) work.
    /// </summary>
    public class MasterRepository
    {
        /// <summary>
        /// Each kind has one table. These readonly fields are never reassigned, only refilled
        /// through Reset, and each LoadAsync refills all 27 of them.
        /// </summary>
        readonly DictionaryInventory<AliasMaster> _aliases = new DictionaryInventory<AliasMaster>(false);
        readonly DictionaryInventory<BonusAbilityLotteryMaster> _bonusAbilityLotteries = new DictionaryInventory<BonusAbilityLotteryMaster>(false);
        readonly DictionaryInventory<CharacterMaster> _characters = new DictionaryInventory<CharacterMaster>(false);
        readonly DictionaryInventory<DramaMaster> _dramas = new DictionaryInventory<DramaMaster>(false);
        readonly DictionaryInventory<DungeonMaster> _dungeons = new DictionaryInventory<DungeonMaster>(false);
        readonly DictionaryInventory<EnemyDropItemMaster> _enemyDropItems = new DictionaryInventory<EnemyDropItemMaster>(false);
        readonly DictionaryInventory<EnemyMaster> _enemies = new DictionaryInventory<EnemyMaster>(false);
        readonly DictionaryInventory<ExpeditionMaster> _expeditions = new DictionaryInventory<ExpeditionMaster>(false);
        readonly DictionaryInventory<FixedFloorMaster> _fixedFloors = new DictionaryInventory<FixedFloorMaster>(false);
        readonly DictionaryInventory<FloorEnemyMaster> _floorEnemies = new DictionaryInventory<FloorEnemyMaster>(false);
        readonly DictionaryInventory<FloorItemMaster> _floorItems = new DictionaryInventory<FloorItemMaster>(false);
        readonly DictionaryInventory<FloorMaster> _floors = new DictionaryInventory<FloorMaster>(false);
        readonly DictionaryInventory<FloorSettingMaster> _floorSettings = new DictionaryInventory<FloorSettingMaster>(false);
        readonly DictionaryInventory<FloorTrapMaster> _floorTraps = new DictionaryInventory<FloorTrapMaster>(false);
        readonly DictionaryInventory<GalleryMaster> _galleries = new DictionaryInventory<GalleryMaster>(false);
        readonly DictionaryInventory<GameSettingMaster> _gameSettings = new DictionaryInventory<GameSettingMaster>(false);
        readonly DictionaryInventory<GiftMaster> _gifts = new DictionaryInventory<GiftMaster>(false);
        readonly DictionaryInventory<HelpMaster> _helps = new DictionaryInventory<HelpMaster>(false);
        readonly DictionaryInventory<ItemGuideMaster> _itemGuides = new DictionaryInventory<ItemGuideMaster>(false);
        readonly DictionaryInventory<ItemMaster> _items = new DictionaryInventory<ItemMaster>(false);
        readonly DictionaryInventory<LanguageMaster> _languages = new DictionaryInventory<LanguageMaster>(false);
        readonly DictionaryInventory<PlayerExpMaster> _playerExps = new DictionaryInventory<PlayerExpMaster>(false);
        readonly DictionaryInventory<ProductMaster> _products = new DictionaryInventory<ProductMaster>(false);
        readonly DictionaryInventory<ShopMaster> _shops = new DictionaryInventory<ShopMaster>(false);
        readonly DictionaryInventory<TermDefinitionMaster> _termDefinitions = new DictionaryInventory<TermDefinitionMaster>(false);
        readonly DictionaryInventory<TipsMaster> _tips = new DictionaryInventory<TipsMaster>(false);
        readonly DictionaryInventory<TrapMaster> _traps = new DictionaryInventory<TrapMaster>(false);

        /// <summary>
        /// Connect caches these from the game-setting table: the first master of each subtype, or
        /// null when there is none. Gifts and storehouse settings are not cached here; their
        /// properties search the table on each read.
        /// </summary>
        GameSettingMasterDungeon _dungeonSettingMaster;
        GameSettingMasterDrama _dramaSettingMaster;
        GameSettingMasterShop _shopSettingMaster;
        GameSettingMasterExpedition _expeditionSettingMaster;
        GameSettingMasterHome _homeSettingMaster;
        GameSettingMasterOptionMenu _optionMenuSettingMaster;
        GameSettingMasterDungeonShop _dungeonShopSettingMaster;
        GameSettingMasterGallery _gallerySettingMaster;
        GameSettingMasterGalleryReward _galleryRewardSettingMaster;

        /// <summary>
        /// The constructor is private, so LoadAsync is the only way to get an instance, and every
        /// instance has been through Connect before a caller sees it.
        /// </summary>
        MasterRepository()
        {
        }

        /// <summary>
        /// Asks the API for every master kind in turn (one call at a time, so a client that
        /// answers from a shared cache is never asked twice at once) and builds the repository.
        /// A kind the API does not answer, or answers without masters, leaves its table empty.
        /// </summary>
        public static async Task<MasterRepository> LoadAsync(IMasterApi api, GetMastersOption option = null, CancellationToken ct = default(CancellationToken))
        {
            // The option goes to every request and ct to every call. A cancelled or failed request
            // propagates out of the awaited call, so the caller gets the exception and never sees
            // the partly filled repository.
            var repository = new MasterRepository();
            // Tables are filled in field order. No master receives the repository until Connect,
            // which runs only after all 27 tables are filled.
            repository._aliases.Reset((await api.GetAliasMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._bonusAbilityLotteries.Reset((await api.GetBonusAbilityLotteryMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._characters.Reset((await api.GetCharacterMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._dramas.Reset((await api.GetDramaMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._dungeons.Reset((await api.GetDungeonMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._enemyDropItems.Reset((await api.GetEnemyDropItemMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._enemies.Reset((await api.GetEnemyMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._expeditions.Reset((await api.GetExpeditionMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._fixedFloors.Reset((await api.GetFixedFloorMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._floorEnemies.Reset((await api.GetFloorEnemyMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._floorItems.Reset((await api.GetFloorItemMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._floors.Reset((await api.GetFloorMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._floorSettings.Reset((await api.GetFloorSettingMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._floorTraps.Reset((await api.GetFloorTrapMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._galleries.Reset((await api.GetGalleryMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._gameSettings.Reset((await api.GetGameSettingMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._gifts.Reset((await api.GetGiftMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._helps.Reset((await api.GetHelpMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._itemGuides.Reset((await api.GetItemGuideMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._items.Reset((await api.GetItemMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._languages.Reset((await api.GetLanguageMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._playerExps.Reset((await api.GetPlayerExpMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._products.Reset((await api.GetProductMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._shops.Reset((await api.GetShopMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._termDefinitions.Reset((await api.GetTermDefinitionMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._tips.Reset((await api.GetTipsMastersAsync(option, ct))?.Masters.EmptyIfNull());
            repository._traps.Reset((await api.GetTrapMastersAsync(option, ct))?.Masters.EmptyIfNull());
            // Connect reads characters, dungeons, expeditions, shops and game settings together,
            // so it has to wait until every table holds its final contents.
            repository.Connect();
            return repository;
        }

        /// <summary>
        /// Reads every master kind from the raw data of a resource provider: one table an kind,
        /// named after its master type ("ItemMaster"), holding an array of masters. A table the
        /// provider does not have leaves its kind empty.
        /// </summary>
        public static async Task<MasterRepository> LoadAsync(IResourceProvider resourceProvider, ISerializerFactory serializer, CancellationToken ct = default(CancellationToken))
        {
            // Data comes from resources instead of the API, but the fill order, the table for each
            // kind and the closing Connect call are the same.
            var repository = new MasterRepository();
            // This local function captures resourceProvider, serializer and ct. The resource key
            // is T's type name, so renaming a master class changes which resource it reads.
            async Task<T[]> Load<T>()
            {
                // ct is checked once before each kind and is not passed to the provider or the
                // serializer. A load that is already running therefore goes to the end before
                // cancellation is seen at the next kind.
                ct.ThrowIfCancellationRequested();
                var task = resourceProvider.LoadAsync<byte[]>(typeof(T).Name);
                // A provider that returns no task at all is treated like missing data instead of
                // being awaited.
                var data = task == null ? null : await task;
                // Null or zero-length data gives an empty array without calling the serializer.
                // Any other data must deserialize as an array of T, or the serializer's error ends
                // the whole load.
                return data == null || data.Length == 0 ? new T[0] : serializer.Deserialize<T[]>(data);
            }
            repository._aliases.Reset(await Load<AliasMaster>());
            repository._bonusAbilityLotteries.Reset(await Load<BonusAbilityLotteryMaster>());
            repository._characters.Reset(await Load<CharacterMaster>());
            repository._dramas.Reset(await Load<DramaMaster>());
            repository._dungeons.Reset(await Load<DungeonMaster>());
            repository._enemyDropItems.Reset(await Load<EnemyDropItemMaster>());
            repository._enemies.Reset(await Load<EnemyMaster>());
            repository._expeditions.Reset(await Load<ExpeditionMaster>());
            repository._fixedFloors.Reset(await Load<FixedFloorMaster>());
            repository._floorEnemies.Reset(await Load<FloorEnemyMaster>());
            repository._floorItems.Reset(await Load<FloorItemMaster>());
            repository._floors.Reset(await Load<FloorMaster>());
            repository._floorSettings.Reset(await Load<FloorSettingMaster>());
            repository._floorTraps.Reset(await Load<FloorTrapMaster>());
            repository._galleries.Reset(await Load<GalleryMaster>());
            repository._gameSettings.Reset(await Load<GameSettingMaster>());
            repository._gifts.Reset(await Load<GiftMaster>());
            repository._helps.Reset(await Load<HelpMaster>());
            repository._itemGuides.Reset(await Load<ItemGuideMaster>());
            repository._items.Reset(await Load<ItemMaster>());
            repository._languages.Reset(await Load<LanguageMaster>());
            repository._playerExps.Reset(await Load<PlayerExpMaster>());
            repository._products.Reset(await Load<ProductMaster>());
            repository._shops.Reset(await Load<ShopMaster>());
            repository._termDefinitions.Reset(await Load<TermDefinitionMaster>());
            repository._tips.Reset(await Load<TipsMaster>());
            repository._traps.Reset(await Load<TrapMaster>());
            repository.Connect();
            return repository;
        }

        /// <summary>
        /// Picks out the setting masters, hands this repository to every master, and links each
        /// product to what buying it gives (ProductMaster.CharacterMaster, ShopMaster, ...).
        /// </summary>
        void Connect()
        {
            // ToArray takes one snapshot of the game-setting table. The cached subtype lookups and
            // the storehouse loop below share that snapshot.
            var settings = _gameSettings.Items.ToArray();
            // FirstOrDefault keeps the first master of a subtype in table order when several
            // exist, and null when none does. The later steps that use these fields check them for
            // null first.
            _dungeonSettingMaster = settings.OfType<GameSettingMasterDungeon>().FirstOrDefault();
            _dramaSettingMaster = settings.OfType<GameSettingMasterDrama>().FirstOrDefault();
            _shopSettingMaster = settings.OfType<GameSettingMasterShop>().FirstOrDefault();
            _expeditionSettingMaster = settings.OfType<GameSettingMasterExpedition>().FirstOrDefault();
            _homeSettingMaster = settings.OfType<GameSettingMasterHome>().FirstOrDefault();
            _optionMenuSettingMaster = settings.OfType<GameSettingMasterOptionMenu>().FirstOrDefault();
            _dungeonShopSettingMaster = settings.OfType<GameSettingMasterDungeonShop>().FirstOrDefault();
            _gallerySettingMaster = settings.OfType<GameSettingMasterGallery>().FirstOrDefault();
            _galleryRewardSettingMaster = settings.OfType<GameSettingMasterGalleryReward>().FirstOrDefault();

            // Every table gets the repository before any back-link is set. The linking loops below
            // read members such as ProductMaster and GetUnlockConditionPaid on masters that
            // already hold it.
            _aliases.Items.SetRepository(this);
            _bonusAbilityLotteries.Items.SetRepository(this);
            _characters.Items.SetRepository(this);
            _dramas.Items.SetRepository(this);
            _dungeons.Items.SetRepository(this);
            _enemyDropItems.Items.SetRepository(this);
            _enemies.Items.SetRepository(this);
            _expeditions.Items.SetRepository(this);
            _fixedFloors.Items.SetRepository(this);
            _floorEnemies.Items.SetRepository(this);
            _floorItems.Items.SetRepository(this);
            _floors.Items.SetRepository(this);
            _floorSettings.Items.SetRepository(this);
            _floorTraps.Items.SetRepository(this);
            _galleries.Items.SetRepository(this);
            _gameSettings.Items.SetRepository(this);
            _gifts.Items.SetRepository(this);
            _helps.Items.SetRepository(this);
            _itemGuides.Items.SetRepository(this);
            _items.Items.SetRepository(this);
            _languages.Items.SetRepository(this);
            _playerExps.Items.SetRepository(this);
            _products.Items.SetRepository(this);
            _shops.Items.SetRepository(this);
            _termDefinitions.Items.SetRepository(this);
            _tips.Items.SetRepository(this);
            _traps.Items.SetRepository(this);

            // A character, dungeon or expedition whose paid unlock names a product writes itself
            // onto that product, so the product knows what buying it unlocks. When two masters of
            // one kind name the same product, the later one in table order wins.
            foreach (var x in _characters.Items)
            {
                var paid = x.GetUnlockConditionPaid();
                if (paid != null && paid.ProductMaster != null) paid.ProductMaster.CharacterMaster = x;
            }
            foreach (var x in _dungeons.Items)
            {
                var paid = x.GetUnlockConditionPaid();
                if (paid != null && paid.ProductMaster != null) paid.ProductMaster.DungeonMaster = x;
            }
            foreach (var x in _expeditions.Items)
            {
                var paid = x.GetUnlockConditionPaid();
                if (paid != null && paid.ProductMaster != null) paid.ProductMaster.ExpeditionMaster = x;
            }
            // Only the charge and medal shop subtypes are linked here. A shop without a product is
            // skipped.
            foreach (var x in _shops.Items.OfType<ShopMasterCharge>())
            {
                if (x.ProductMaster != null) x.ProductMaster.ShopMaster = x;
            }
            foreach (var x in _shops.Items.OfType<ShopMasterMedal>())
            {
                if (x.ProductMaster != null) x.ProductMaster.ShopMaster = x;
            }
            // Every storehouse setting is linked, not only the first, and each one marks all of
            // its listed capacity products. A null id list is skipped, and null product entries
            // are filtered out.
            foreach (var x in settings.OfType<GameSettingMasterStorehouse>())
            {
                if (x.ExtendStorehouseCapacityProductMasterIds == null) continue;
                foreach (var product in x.ExtendStorehouseCapacityProductMaster.Where(p => p != null)) product.GameSettingMasterStorehouse = x;
            }
            // Only the cached first dungeon and home settings link their products. Either one
            // being absent, or having no product, leaves the link unset.
            if (_dungeonSettingMaster != null && _dungeonSettingMaster.BoostProductMaster != null)
                _dungeonSettingMaster.BoostProductMaster.GameSettingMasterDungeon = _dungeonSettingMaster;
            if (_homeSettingMaster != null && _homeSettingMaster.HideAdBannerProductMaster != null)
                _homeSettingMaster.HideAdBannerProductMaster.GameSettingMasterHome = _homeSettingMaster;
            // Only tickets with a product are written onto it, so a ticket without one stays
            // unlinked.
            if (_expeditionSettingMaster != null && _expeditionSettingMaster.ExpeditionTicketMasters != null)
            {
                foreach (var x in _expeditionSettingMaster.ExpeditionTicketMasters.Where(t => t.ProductMaster != null)) x.ProductMaster.ExpeditionTicketMaster = x;
            }
        }

        /// <summary>
        /// Dungeons are the only table exposed as an IInventory rather than a plain sequence.
        /// </summary>
        public IInventory<DungeonMaster> Dungeon => _dungeons;

        /// <summary>
        /// These properties hand out the tables' Items sequences with no ordering or filtering
        /// added.
        /// </summary>
        public IEnumerable<CharacterMaster> Characters => _characters.Items;
        public IEnumerable<EnemyMaster> Enemys => _enemies.Items;
        public IEnumerable<ExpeditionMaster> Expeditions => _expeditions.Items;
        public IEnumerable<ItemMaster> Items => _items.Items;
        public IEnumerable<LanguageMaster> Languages => _languages.Items;
        public IEnumerable<PlayerExpMaster> PlayerExps => _playerExps.Items;
        public IEnumerable<ProductMaster> Products => _products.Items;
        public IEnumerable<GalleryMaster> Galleries => _galleries.Items;
        public IEnumerable<ItemGuideMaster> ItemGuides => _itemGuides.Items;
        public IEnumerable<ShopMaster> Shops => _shops.Items;
        public IEnumerable<TipsMaster> Tips => _tips.Items;
        public IEnumerable<EnemyDropItemMaster> EnemyDropItems => _enemyDropItems.Items;
        public IEnumerable<FloorEnemyMaster> FloorEnemies => _floorEnemies.Items;
        public IEnumerable<FloorItemMaster> FloorItems => _floorItems.Items;
        public IEnumerable<FloorTrapMaster> FloorTraps => _floorTraps.Items;

        /// <summary>
        /// Each of these is null when the loaded game settings hold no master of that subtype.
        /// </summary>
        public GameSettingMasterDungeon DungeonSettingMaster => _dungeonSettingMaster;
        public GameSettingMasterDrama DramaSettingMaster => _dramaSettingMaster;
        public GameSettingMasterShop ShopSettingMaster => _shopSettingMaster;
        public GameSettingMasterExpedition ExpeditionSettingMaster => _expeditionSettingMaster;
        public GameSettingMasterHome HomeSettingMaster => _homeSettingMaster;
        public GameSettingMasterOptionMenu OptionMenuSettingMaster => _optionMenuSettingMaster;
        public GameSettingMasterDungeonShop DungeonShopSettingMaster => _dungeonShopSettingMaster;
        public GameSettingMasterGallery GallerySettingMaster => _gallerySettingMaster;
        public GameSettingMasterGalleryReward GalleryRewardSettingMaster => _galleryRewardSettingMaster;
        /// <summary>
        /// Unlike the cached settings above, these two search the game-setting table on every read.
        /// Each read repeats the search, and the result stays the same while the table is
        /// unchanged.
        /// </summary>
        public GameSettingMasterGifts GiftsSettingMaster => _gameSettings.Items.OfType<GameSettingMasterGifts>().FirstOrDefault();
        public GameSettingMasterStorehouse StorehouseSettingMaster => _gameSettings.Items.OfType<GameSettingMasterStorehouse>().FirstOrDefault();

        /// <summary>
        /// Each look-up gives null for a null or unknown id.
        /// </summary>
        public CharacterMaster GetCharacter(int? id) => _characters.GetItem(id.ToIdentity());
        /// <summary>
        /// Each of these turns the int? id into an Identity and asks the matching table for it.
        /// </summary>
        public DramaMaster GetDrama(int? id) => _dramas.GetItem(id.ToIdentity());
        public DungeonMaster GetDungeon(int? id) => _dungeons.GetItem(id.ToIdentity());
        public EnemyMaster GetEnemy(int? id) => _enemies.GetItem(id.ToIdentity());
        public ExpeditionMaster GetExpedition(int? id) => _expeditions.GetItem(id.ToIdentity());
        public FixedFloorMaster GetFixedFloor(int? id) => _fixedFloors.GetItem(id.ToIdentity());
        public FloorMaster GetFloor(int? id) => _floors.GetItem(id.ToIdentity());
        public FloorSettingMaster GetFloorSetting(int? id) => _floorSettings.GetItem(id.ToIdentity());
        public GalleryMaster GetGallery(int? id) => _galleries.GetItem(id.ToIdentity());
        public GiftMaster GetGift(int? id) => _gifts.GetItem(id.ToIdentity());
        public HelpMaster GetHelp(int? id) => _helps.GetItem(id.ToIdentity());
        /// <summary>
        /// Items are keyed by their int id. The bonus-ability look-up below keys its table by item
        /// category instead.
        /// </summary>
        public ItemMaster GetItem(int? id) => _items.GetItem(id.ToIdentity());
        public ProductMaster GetProduct(int? id) => _products.GetItem(id.ToIdentity());
        public ShopMaster GetShop(int? id) => _shops.GetItem(id.ToIdentity());
        public TrapMaster GetTrap(int? id) => _traps.GetItem(id.ToIdentity());
        /// <summary>
        /// Aliases, enemy drop items, floor enemies, floor items, floor traps, item guides,
        /// languages and player exps have no id look-up. The aliases table has no public accessor
        /// at all.
        /// </summary>
        public TipsMaster GetTips(int? id) => _tips.GetItem(id.ToIdentity());

        /// <summary>
        /// The bonus-ability table of an item category; null when the category has none.
        /// </summary>
        public BonusAbilityLotteryMaster GetBonusAbilityLottery(ItemCategoryType type) => _bonusAbilityLotteries.GetItem(type.ToIdentity());

        /// <summary>
        /// A term by its key (new Identity(key)); null when there is none.
        /// </summary>
        public TermDefinitionMaster GetTermDefinition(Identity key) => _termDefinitions.GetItem(key);

        /// <summary>
        /// Puts the terms of the player's language in the place of the universal language's terms
        /// of the same key; a key the language lacks keeps the universal term.
        /// </summary>
        public void SetLanguageTerms(IEnumerable<TermDefinitionMaster> terms) => _termDefinitions.Reset(_termDefinitions.Items.Concat(terms.EmptyIfNull()).ToArray());
    }
}
