/*
 * Builds a dungeon floor: a random or fixed map, the player's start cell, and enemies, items,
 * traps and tips, or rebuilds just the map when restoring. Build sends floor numbers of zero or
 * below to DebugFloorCreator; otherwise BuildInternal picks BuildFixed or the random path from the
 * FloorSetting loaded in the constructor. Both paths choose a player cell, gather room cells as
 * candidates and hand them to Place, which picks enemy, item and trap ids and fills cells in
 * order: enemies first, then items, then traps on cells items did not take. On random floors an
 * optional enemy house is filled first, and its cells are removed from the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelneLio.Randoms;
using BrateVo.DotRike;

namespace InGame.FloorBuilder
{
    public class FloorBuilder
    {
        Dungeon _dungeon;
        PopupEnemyManager _popupEnemyManager;
        MasterGetter _masterGetter;
        FloorItemCreator _itemCreator;
        FloorTrapCreator _trapCreator;
        FloorTipsCreator _tipsCreator;
        /// <summary>
        /// Null when the floor number is zero or below, because the constructor loads it only for
        /// positive floors; every method here that reads it is reached only from Build's positive
        /// branch or from Restore, which asserts the same.
        /// </summary>
        FloorSetting _setting;

        public FloorBuilder(Dungeon dungeon, PopupEnemyManager popupEnemyManager, MasterGetter safeMasterGetter, RandomBase random)
        {
            _dungeon = dungeon;
            _popupEnemyManager = popupEnemyManager;
            _masterGetter = safeMasterGetter;
            // The item, trap and tips creators share one master getter; the item creator also gets
            // the dungeon, which it uses to build items with its identification flags.
            _itemCreator = new FloorItemCreator(_masterGetter, dungeon);
            _trapCreator = new FloorTrapCreator(_masterGetter);
            _tipsCreator = new FloorTipsCreator(_masterGetter);

            if (dungeon.FloorNumber > 0)
            {
                _setting = new FloorSetting(_masterGetter.GetFloorSettingMasterOrDefault(dungeon.FloorId));
            }
        }

        /// <summary>
        /// Rolls the dungeon's curse chance for the item's type through IsFirePermyriad and curses
        /// the item in place on a hit; items with the CursePrevent ability skip the roll and return
        /// false. Only randomly drawn items in PlaceItems go through this; prearranged, mimic and
        /// fixed-floor items are never rolled.
        /// </summary>
        bool CurseFieldItemWithProbability(FieldItemContentModel fieldItem, RandomBase random)
        {
            // 呪われの儀は呪われない
            if (fieldItem.Item.HasAbility(BrateVo.DotRike.AbilityType.CursePrevent)) return false;
            if (Utils.IsFirePermyriad(_dungeon.CurseProbability(fieldItem.Item.Type), random))
            {
                fieldItem.Curse();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Floor numbers of zero or below get a debug floor and never touch _setting, which is null
        /// for them.
        /// </summary>
        public FloorBuildResult Build(MainSystem sys)
        {
            // debug用
            if (_dungeon.FloorNumber <= 0)
            {
                return DebugFloorCreator.CreateFloor(_dungeon.FloorNumber, sys.Player, null, sys);
            }
            else
            {
                return BuildInternal(_dungeon, sys);
            }
        }

        /// <summary>
        /// Regenerates only the map of an already built floor, with no enemies, items or traps, and
        /// passes minimapInterruptionData on to the MapModel. Each branch uses the same seed
        /// expression as its build counterpart (BuildFixed and BuildInternal), so the generators
        /// get identical inputs and the same layout comes back; changing the seed in one place but
        /// not the other would make restored maps differ.
        /// </summary>
        public Floor Restore(int[] minimapInterruptionData, MainSystem sys)
        {
            Assert.IsTrue(_dungeon.FloorNumber > 0);

            if (_setting.IsFixedFloor)
            {
                // 固定フロアを生成
                var reader = new FixedFloorReader(_setting.FixedFloorMaster);
                // The player location from the fixed data is dropped, since only the map is needed
                // here.
                var mapAndPlayerLoc = CreateFixedMap(reader, _dungeon.FloorGenerationRandomSeed);
                var mapData = mapAndPlayerLoc.Item1;

                var map = new MapModel(mapData, _setting.IsSpotlight, _setting.MapChipId, _dungeon.IsBottomFloor, minimapInterruptionData);
                return new Floor(map);
            }
            else
            {
                // ランダムフロアを生成
                var map = new MapModel(
                    CreateRandomMap(_dungeon.FloorGenerationRandomSeed + _dungeon.FloorNumber),
                    _setting.IsSpotlight,
                    _setting.MapChipId,
                    _dungeon.IsBottomFloor,
                    minimapInterruptionData
                    );
                return new Floor(map);
            }
        }

        /// <summary>
        /// Picks the player's start cell with up to 200 random tries: a random room, then a random
        /// cell in it, rejecting the stairs cell and, on floor 1 or the bottom floor, any cell in
        /// the stairs room. The room rule applies only when there are at least two rooms, since
        /// with one room every try would be rejected.
        /// </summary>
        Loc RandomPlayerPlaceLoc(int floorNumber, MapModel map, bool isBottomFloor, RandomBase random)
        {
            var roomNum = map.Rooms.Length;
            // とりあえずの妥協
            for (var i = 0; i < 200; i++)
            {
                var room = map.Rooms.Choose(random);
                var loc = room.RandomRoomCellLoc(random);

                // 階段の場所を除外
                if (loc == map.StairsLoc) continue;

                // 1F 階段が1つの部屋にいる場合は成り代わり防止
                if ((floorNumber == 1 || isBottomFloor) && roomNum > 1)
                {
                    // 階段置き場の部屋を除外（２つ以上部屋がないとフリーズ）
                    if (map.IsSameRoom(loc, map.StairsLoc)) continue;
                }
                return loc;
            }
            // どうしても確保できないとき。水上の通路にタイルを置かないように優先。水上にできるだけ起きにくくしたけど、根本的な対策ではない
            foreach (var room in map.Rooms)
            {
                // After 200 failed tries, scans rooms in order and returns the first cell from
                // Range(false) that is not the stairs, a wall or water; this pass ignores the
                // stairs-room rule.
                foreach (var loc in room.Range(false))
                {
                    if (loc == map.StairsLoc) continue;
                    if (map.IsWallCell(loc)) continue;
                    if (map.IsWaterCell(loc)) continue;

                    return loc;
                }
            }
            // それでもだめならAssert
            Assert.Fail("プレイヤーを配置できません");
            // 到達不能
            return new Loc();
        }

        /// <summary>
        /// Generates the map deterministically from the seed, which Restore relies on. One
        /// System.Random drives both the room count draw and the generator, and the room count is
        /// drawn first because createMapParams runs as an argument before GenerateRandomMap;
        /// reordering these draws would change the layout for a given seed.
        /// </summary>
        MapData CreateRandomMap(int seed)
        {
            Func<Random, MapGenerator.RandomMapParams> createMapParams = rand =>
            {
                var scale = new MapGenerator.Size(_setting.FloorColSize, _setting.FloorRowSize);
                var p = new MapGenerator.RandomMapParams
                {
                    Scale = scale,
                    NumberOfRooms = _setting.RandomFloorRoomCount(rand),
                    DiggingRate = _setting.DiggingRate,
                };
                return p;
            };

            var random = new Random(seed);
            var generator = new MapGenerator.RandomMapGenerator();
            var map = generator.GenerateRandomMap(createMapParams(random), random);

            // The generated map is trimmed of its outer margin and then given a margin of 4 cells,
            // as passed to WithMargin for left and top, so the layout sits at a fixed offset
            // whatever empty border the generator left.
            const int MarginLeft = 4;
            const int MarginTop = 4;

            var trimmedMap = Utils.TrimMargin(map).Item1;
            char[,] expandedMap = Utils.WithMargin(trimmedMap, MarginLeft, MarginTop);

            // Water placement gets its own XorshiftRandom from the same seed, separate from the
            // System.Random used above.
            return MapBuilder.Build(expandedMap, null, _setting.WaterRate, new XorshiftRandom((uint)seed));
        }

        /// <summary>
        /// Builds the fixed map with its stairs location and returns it together with the player
        /// location from the fixed data, which may be null; callers then pick a random cell.
        /// </summary>
        Tuple<MapData, Loc?> CreateFixedMap(FixedFloorReader fixedFloorReader, int seed)
        {
            var fixedMap = fixedFloorReader.ReadMapData();
            var random = new XorshiftRandom((uint)seed);
            var map = MapBuilder.BuildFixed(fixedMap.Map, fixedMap.StairsLoc, random);
            return Tuple.Create(map, fixedMap.PlayerLoc);
        }

        /// <summary>
        /// Draws itemCount item master ids from this floor's candidates, weighted by each
        /// candidate's Probability, with dungeon-escape items left out when the dungeon flag asks
        /// for it. Returns an empty array when no candidate is left, so the caller places no random
        /// items.
        /// </summary>
        int[] PickUpItemMasterIds(int itemCount, int floorId, RandomBase random)
        {
            // ダンジョンエスケープアイテムは排除したい
            var masters = _masterGetter.CollectFloorItemMasters(floorId, _dungeon.IsExcludeDungeonEscapeItemInFloorPlacement);

            // 識別済みの場合はもう知っているアイテムは候補からから排除
            if (_dungeon.ItemIdentificationFlags.IsIdentified(BrateVo.DotRike.ItemCategoryType.Book))
            {
                // Once books are identified, the Read_Identify_Treasure and
                // Read_ForceIdentify_Stick books are dropped from the pool; other books and other
                // categories stay.
                masters = masters.Where(m =>
                {
                    if (m.ItemMaster.Type == BrateVo.DotRike.ItemCategoryType.Book)
                    {
                        switch (m.ItemMaster.SkillId)
                        {
                        case BrateVo.DotRike.SkillType.Read_Identify_Treasure:
                        case BrateVo.DotRike.SkillType.Read_ForceIdentify_Stick:
                            return false;
                        }
                    }
                    return true;
                }).ToArray();
            }

            if (masters.Length == 0) return Stubs.Empty<int>();

            // SampleWithProbability returns indexes into masters, which are mapped back to item
            // ids; how many come back is decided there.
            var indexes = Utils.SampleWithProbability(itemCount, masters.Select(e => e.Probability).ToArray(), random);
            return indexes.Select(e => masters[e].ItemId).ToArray();
        }

        /// <summary>
        /// Same sampling as for items, over this floor's trap masters with no filtering; empty when
        /// the floor has none.
        /// </summary>
        public int[] PickUpTrapMasterIds(int trapCount, int floorId, RandomBase random)
        {
            var masters = _masterGetter.CollectFloorTrapMasters(floorId);
            if (!masters.Any()) return Stubs.Empty<int>();

            var indexes = Utils.SampleWithProbability(trapCount, masters.Select(e => e.Probability).ToArray(), random);
            return indexes.Select(e => masters[e].TrapId).ToArray();
        }

        int[] PickUpEnemyIds(int n, RandomBase random)
        {
            // Random enemy ids come from the popup enemy manager; prearranged ones are added later
            // in Place.
            return _popupEnemyManager.PickUpPopupEnemyIds(n, random);
        }

        // enemyIds の数は locs の要素数以上である必要がある
        Tuple<Enemy[], int[]> PlaceEnemies(Loc[] locs, int[] enemyIds)
        {
            // Each locs[i] is paired with enemyIds[i]; ids past the end of locs are unused.
            Assert.IsTrue(locs.Length <= enemyIds.Length);

            var placedEnemies = new List<Enemy>();
            var usedEnemyIds = new List<int>();
            for (var i = 0; i < locs.Length; i++)
            {
                var master = _masterGetter.FindEnemyMaster(enemyIds[i]);
                // An unknown id leaves its location empty instead of shifting later enemies
                // forward.
                if (master == null) continue;
                // 部屋持ちが徘徊に来てしまう事件を防止する
                if (master.SkillId == BrateVo.DotRike.SkillType.RandomWalkWithRoom) 
                {
                    // Enemies with RandomWalkWithRoom are not placed; their ids come back in the
                    // second tuple element, and Place hands them to PlaceItems as mimicEnemyIds,
                    // so each one becomes a mimic item instead.
                    usedEnemyIds.Add(enemyIds[i]);
                    continue;
                }

                var enemy = EnemyFactory.Create(master, locs[i], _masterGetter.DungeonSettingMaster);
                placedEnemies.Add(enemy);
            }
            return Tuple.Create(placedEnemies.ToArray(), usedEnemyIds.ToArray());
        }

        /// <summary>
        /// Fills locs in index order from three id ranges laid end to end: random item ids, then
        /// prearranged ids, then one mimic per mimicEnemyIds entry. For example with 3 random, 1
        /// prearranged, 2 mimic ids and 6 locs, indexes 0-2 are random items, 3 is the prearranged
        /// item, and 4 and 5 are mimics for mimicEnemyIds[0] and [1]. With fewer locs, the mimics
        /// at the end are cut off first.
        /// </summary>
        FieldItemContentModel[] PlaceItems(Loc[] locs, int[] itemIds, int[] prearrangedItemIds, int[] mimicEnemyIds, RandomBase random)
        {
            Assert.IsTrue(locs.Length <= itemIds.Length + prearrangedItemIds.Length + mimicEnemyIds.Length);
            // Maps a loc index to its item master id; for mimic slots it draws a fresh random item
            // master on every call, which also advances random.
            Func<int, int> getItemId = index =>
            {
                if (index < itemIds.Length) return itemIds[index];
                else if(index < itemIds.Length + prearrangedItemIds.Length) return prearrangedItemIds[index - itemIds.Length];
                else
                {
                    // ミミックを生成
                    return _masterGetter.RandomChooseItemMasterForMimic(random).Id;
                }
            };

            var placedItems = new List<FieldItemContentModel>();
            for (var i = 0; i < locs.Length; i++)
            {
                int itemId = getItemId(i);
                var itemMaster = _masterGetter.FindItemMaster(itemId);
                // An unknown master skips the slot, leaving its loc empty.
                if (itemMaster == null) continue;

                // Only random items get the curse roll; the prearranged and mimic branches add the
                // creator's result directly, and any null from them is removed by CollectNotNull
                // at the end.
                if(i < itemIds.Length)
                {
                    var fieldItem = _itemCreator.CreateOrNull(itemId, locs[i], random);
                    if (fieldItem != null)
                    {
                        // 呪い判定
                        CurseFieldItemWithProbability(fieldItem, random);
                        placedItems.Add(fieldItem);
                    }
                }
                else if (i < itemIds.Length + prearrangedItemIds.Length)
                {
                    placedItems.Add(_itemCreator.CreateOrNull(itemId, locs[i], random));
                }
                else
                {
                    // Slot i maps back into mimicEnemyIds by subtracting the lengths of both
                    // earlier ranges.
                    var mimicEnemyId = mimicEnemyIds[i - itemIds.Length - prearrangedItemIds.Length];
                    placedItems.Add(_itemCreator.CreateMimicOrNull(itemId, mimicEnemyId, locs[i], random));
                }
            }
            return placedItems.CollectNotNull().ToArray();
        }

        FieldTrap[] PlaceTraps(Loc[] locs, int[] trapIds)
        {
            Assert.IsTrue(locs.Length <= trapIds.Length);

            // Zip pairs trapIds with locs up to the shorter of the two, so surplus ids are
            // dropped; traps whose creator returns null are removed.
            var placedTraps = trapIds.Zip(locs, (id, loc) => _trapCreator.CreateOrNull(id, loc));
            return placedTraps.CollectNotNull().ToArray();
        }

        /// <summary>
        /// Chooses ids and cells for one batch of enemies, items and traps. enemyCandidateLocs and
        /// objectCandidateLocs may be the same array: enemy cells are copied out with ToArray
        /// before objectCandidateLocs is shuffled, so the shuffle changes the order of the caller's
        /// array but not the enemy cells already chosen.
        /// </summary>
        FloorPlaceInfo Place(int enemyCount, int itemCount, int trapCount, bool isEnemyHouse, Loc[] enemyCandidateLocs, Loc[] objectCandidateLocs, Loc playerLoc, MapModel map, MainSystem sys)
        {
            var random = sys.Random;

            // Prearranged enemies from the floor setting are appended after the random ones, so
            // when cells run short the prearranged ones are left out first.
            var enemyIds = PickUpEnemyIds(enemyCount, random).Concat(_setting.DrawPrearrangedEnemyIds(random)).ToArray();
            Func<Loc[], Loc[]> filterEnemyLocs = xs =>
            {
                if (isEnemyHouse)
                {
                    // Inside an enemy house only the player's cell is excluded; the same-room
                    // limit and the inner-entrance rule do not apply.
                    return xs.Where(e => e != playerLoc).Take(enemyIds.Length).ToArray();
                }
                else
                {
                    var enemyLocs = new List<Loc>();
                    var count = 0;
                    foreach (var loc in xs)
                    {
                        // プレイヤーは敵配置位置から除外
                        if (loc == playerLoc) continue;

                        // 内部地形の通路入り口にはおかない
                        if (map.IsInnerEntrance(loc)) continue;

                        // 1Fではプレイヤーと同じ部屋に出てくる敵は1体まで
                        if (_dungeon.FloorNumber == 1
                            && map.IsSameRoom(loc, playerLoc))
                        {
                            // On floor 1, count holds how many cells in the player's room were
                            // accepted; the first is kept and later ones are skipped, e.g.
                            // candidates A and B in the player's room and C elsewhere give A and
                            // C.
                            if (count > 0) continue;
                            count++;
                        }
                        enemyLocs.Add(loc);
                        // Stops once every id has a cell, so the Take below only guards the array
                        // length.
                        if (enemyLocs.Count >= enemyIds.Length) break;
                    }
                    return enemyLocs.Take(enemyIds.Length).ToArray();
                }
            };
            var placedEnemies = PlaceEnemies(filterEnemyLocs(enemyCandidateLocs), enemyIds);

            var enemies = placedEnemies.Item1;

            objectCandidateLocs.Shuffle(random);

            var itemIds = PickUpItemMasterIds(itemCount, _dungeon.FloorId, random);
            var prearrangedItemIds = _setting.PrearrangedItemMasterIds(_dungeon.IsExcludeDungeonEscapeItemInFloorPlacement);

            // 階段の場所を避けて配置位置を決定する
            var filterItemLocs = new Func<Loc[], Loc[]>(xs =>
                (from loc in xs
                 where loc != map.StairsLoc
                 select loc).Take(itemIds.Length + prearrangedItemIds.Length + placedEnemies.Item2.Length).ToArray()
                );
            // Item cells skip the stairs and are taken from the front of the shuffled list, one
            // for each random, prearranged and mimic id.
            var items = PlaceItems(filterItemLocs(objectCandidateLocs), itemIds, prearrangedItemIds, placedEnemies.Item2, random);

            var trapIds = PickUpTrapMasterIds(trapCount, _dungeon.FloorId, random);
            // Traps skip cells holding an item that was actually created, so a cell whose item
            // failed is free for a trap; they also skip inner entrances and the stairs, while
            // enemy cells are not checked here.
            var itemLocSet = new HashSet<Loc>((from e in items select e.Loc));
            Func<Loc[], Loc[]> filterTrapLocs = xs => (from loc in xs
                                                       where !itemLocSet.Contains(loc) && !map.IsInnerEntrance(loc) && loc != map.StairsLoc
                                                       select loc).Take(trapIds.Count()).ToArray();
            var traps = PlaceTraps(filterTrapLocs(objectCandidateLocs), trapIds);
            return new FloorPlaceInfo(enemies, items, traps);
        }

        /// <summary>
        /// Returns null when the house roll fails or no room qualifies; otherwise marks one room as
        /// the enemy house, fills it through Place with isEnemyHouse set, and returns the candidate
        /// cells outside it as OtherLocs for the rest of the floor.
        /// </summary>
        EnemyHouseInfo PlaceEnemyHouseIfNeeded(Loc[] candidateLocs, Loc playerLoc, MapModel map, MainSystem sys)
        {
            // 敵部屋を作る判定
            if (!Utils.IsFire(_setting.EnemyHouseProbability, sys.Random)) return null;

            // 各種個数
            var enemyCount = _setting.RandomEnemyHouseEnemyCount(sys.Random);

            // 敵部屋に最適な部屋
            Func<Room, int, bool> isFittingRoom = (rm, enemyCnt) =>
            {
                // 1F ではプレイヤー入り口の部屋は除外
                if (_dungeon.FloorNumber == 1 && rm.IsInside(playerLoc)) return false;
                // 敵の数ぶんの空間があるか
                return rm.RoomCellLocs.Count >= enemyCnt;
            };
            // A room fits if it has at least as many room cells as there are enemies, and on floor
            // 1 it must not contain the player.
            var fittingRooms = map.Rooms.Where(e => isFittingRoom(e, enemyCount)).ToArray();
            if (fittingRooms.Length == 0)
            {
                // 入らない場合は広さ順に試してみる。プレイヤーが居る部屋はあってはならない
                fittingRooms = map.Rooms.OrderByDescending(e => e.RoomCellLocs.Count).Where(e => !e.IsInside(playerLoc)).ToArray();
            }
            if (fittingRooms.Length == 0)
            {
                // Happens when no room is left, e.g. a map with one room that holds the player.
                return null;
            }
            var enemyHouseRoom = fittingRooms.Choose(sys.Random);
            // プレイヤーが入ってきた部屋と同じになってしまったら選択し直し
            if (enemyHouseRoom.IsInside(playerLoc))
            {
                // A single re-draw from the same list; fittingRooms leaves out the player's room
                // only on floor 1 and in the fallback above.
                enemyHouseRoom = fittingRooms.Choose(sys.Random);
            }
            enemyHouseRoom.IsEnemyHouse = true;

            // 敵部屋内か、敵ハウス外か
            var splitedLocs = candidateLocs.Partition(e => enemyHouseRoom.IsInside(e));
            // Partition splits candidates by whether the house room contains them; Item1 holds the
            // cells inside.
            var enemyHouseLocs = splitedLocs.Item1;
            var otherLocs = splitedLocs.Item2;

            enemyHouseLocs.Shuffle(sys.Random);

            var itemCount = _setting.RandomEnemyHouseItemCount(sys.Random);
            var trapCount = _setting.RandomEnemyHouseTrapCount(sys.Random);

            // The house cells are given as both enemy and object candidates, so the house's items
            // and traps land inside it too.
            var enemyHouseInfo = Place(enemyCount, itemCount, trapCount, true, enemyHouseLocs, enemyHouseLocs, playerLoc, map, sys);
            return new EnemyHouseInfo(enemyHouseRoom, enemyHouseInfo.PlacedEnemies, enemyHouseInfo.PlacedFieldItems, enemyHouseInfo.PlacedFieldTraps, otherLocs);
        }

        /// <summary>
        /// Builds a floor from fixed data: each kind of entity listed there is placed at its given
        /// cell and its random count is zeroed, while kinds the data leaves out, plus the
        /// prearranged enemies and items that Place always adds, are filled in randomly on cells
        /// not already used.
        /// </summary>
        FloorBuildResult BuildFixed(Dungeon dungeon, BrateVo.DotRike.FixedFloorMaster fixedFloorMaster, MainSystem sys)
        {
            var reader = new FixedFloorReader(fixedFloorMaster);

            // マップの取得
            var mapAndPlayerLoc = CreateFixedMap(reader, dungeon.FloorGenerationRandomSeed);
            var mapData = mapAndPlayerLoc.Item1;
            var playerLocOrNull = mapAndPlayerLoc.Item2;

            var map = new MapModel(mapData, _setting.IsSpotlight, _setting.MapChipId, _dungeon.IsBottomFloor, null);
            // Fixed data without a player location falls back to a random start cell.
            if (playerLocOrNull == null)
            {
                playerLocOrNull = RandomPlayerPlaceLoc(dungeon.FloorNumber, map, _dungeon.IsBottomFloor, sys.Random);
            }

            var floor = new Floor(map);

            var placedEnemies = new List<Enemy>();
            var placedFieldItems = new List<FieldItemContentModel>();
            var placedFieldTraps = new List<FieldTrap>();
            var placedFieldTips = new List<FieldTips>();

            // All three counts are drawn here even when the fixed data zeroes them below.
            var enemyCount = _setting.RandomEnemyCount(sys.Random);
            var itemCount = _setting.RandomItemCount(sys.Random);
            var trapCount = _setting.RandomTrapCount(sys.Random);

            // 敵の配置
            var fixedEnemyDataArray = reader.ReadEnemyDataArray();
            if (fixedEnemyDataArray != null)
            {
                // Any non-null enemy array, even an empty one, turns off random enemies;
                // prearranged ones still come through Place.
                enemyCount = 0;
                foreach (var enemyData in fixedEnemyDataArray)
                {
                    var master = _masterGetter.FindEnemyMaster(enemyData.EnemyId);
                    if (master == null) continue;

                    var enemy = EnemyFactory.Create(master, enemyData.Loc, _masterGetter.DungeonSettingMaster);
                    placedEnemies.Add(enemy);
                }
            }

            // アイテムの配置
            var fixedItemDataArray = reader.ReadItemDataArray();
            if (fixedItemDataArray != null)
            {
                itemCount = 0;
                // 生成に失敗したら捨てる
                placedFieldItems.AddRange((from e in fixedItemDataArray
                                           select _itemCreator.CreateOrNull(e.ItemId, e.Loc, sys.Random)).CollectNotNull());
            }

            // トラップの配置
            var fixedTrapDataArray = reader.ReadTrapDataArray();
            if (fixedTrapDataArray != null)
            {
                trapCount = 0;
                placedFieldTraps.AddRange((from e in fixedTrapDataArray
                                           select _trapCreator.CreateOrNull(e.TrapId, e.Loc)).CollectNotNull());
            }
            
            // ヒント配置
            var fixedTipsArray = reader.ReadTipsDataArray();
            // Tips have no random count, so only fixed tips are placed.
            if (fixedTipsArray != null)
            {
                placedFieldTips.AddRange((from e in fixedTipsArray
                                          select _tipsCreator.CreateOrNull(e.TipsId, e.Loc)).CollectNotNull());
            }

            // 不足分はランダム配置で生成
            var candidateRoomCellLocs = floor.CollectRoomCellLocs();

            // Item and trap candidates leave out cells used by fixed items and traps; enemy
            // candidates (otherLocs below) leave out every cell covered by a fixed enemy, since
            // one enemy may span several Locs.
            var dropableLocs = Utils.ExceptWith(candidateRoomCellLocs,
                from item in placedFieldItems select item.Loc,
                from trap in placedFieldTraps select trap.Loc);

            // Both lists are shuffled before Place, which shuffles dropableLocs once more.
            candidateRoomCellLocs.Shuffle(sys.Random);
            dropableLocs.Shuffle(sys.Random);

            // Enemy も　2 重設置禁止
            var otherLocs = candidateRoomCellLocs.Except(from item in placedEnemies from loc in item.Locs select loc).ToArray();
            // The player cell is non-null here, set either by the fixed data or by
            // RandomPlayerPlaceLoc.
            var havingPlacedInfo = Place(enemyCount, itemCount, trapCount, false, otherLocs, dropableLocs, playerLocOrNull.Value, map, sys);
            // 配置済み
            placedEnemies.AddRange(havingPlacedInfo.PlacedEnemies);
            placedFieldItems.AddRange(havingPlacedInfo.PlacedFieldItems);
            placedFieldTraps.AddRange(havingPlacedInfo.PlacedFieldTraps);
            return new FloorBuildResult(floor, playerLocOrNull.Value,
                                                placedEnemies.ToArray(), placedFieldItems.ToArray(), placedFieldTraps.ToArray(), placedFieldTips.ToArray());
        }
        
        FloorBuildResult BuildInternal(Dungeon dungeon, MainSystem sys)
        {
            if (_setting.IsFixedFloor)
            {
                return BuildFixed(dungeon, _setting.FixedFloorMaster, sys);
            }
            else
            {
                // Map の作成
                var mapData = CreateRandomMap(dungeon.FloorGenerationRandomSeed + dungeon.FloorNumber);
                var map = new MapModel(mapData, _setting.IsSpotlight, _setting.MapChipId, dungeon.IsBottomFloor, null);
                // プレイヤーの配置位置を決める
                var playerLoc = RandomPlayerPlaceLoc(dungeon.FloorNumber, map, dungeon.IsBottomFloor, sys.Random);

                var floor = new Floor(map);

                var placedEnemies = new List<Enemy>();
                var placedFieldItems = new List<FieldItemContentModel>();
                var placedFieldTraps = new List<FieldTrap>();
                var candidateRoomCellLocs = floor.CollectRoomCellLocs();

                // The enemy house is filled before the normal batch, and its OtherLocs replace the
                // candidates, so the normal batch never uses house cells.
                var enemyHouseInfo = PlaceEnemyHouseIfNeeded(candidateRoomCellLocs, playerLoc, map, sys);
                if (enemyHouseInfo != null)
                {
                    placedEnemies.AddRange(enemyHouseInfo.PlacedEnemies);
                    placedFieldItems.AddRange(enemyHouseInfo.PlacedFieldItems);
                    placedFieldTraps.AddRange(enemyHouseInfo.PlacedFieldTraps);
                    candidateRoomCellLocs = enemyHouseInfo.OtherLocs;
                }

                var enemyCount = _setting.RandomEnemyCount(sys.Random);
                var itemCount = _setting.RandomItemCount(sys.Random);
                var trapCount = _setting.RandomTrapCount(sys.Random);

                // The same shuffled array is passed to Place for both enemy and object candidates.
                candidateRoomCellLocs.Shuffle(sys.Random);

                var enemyCandidateLocs = candidateRoomCellLocs;
                var objectCandidateLocs = candidateRoomCellLocs;
                var placeInfo = Place(enemyCount, itemCount, trapCount, false, enemyCandidateLocs, objectCandidateLocs, playerLoc, map, sys);
                placedEnemies.AddRange(placeInfo.PlacedEnemies);
                placedFieldItems.AddRange(placeInfo.PlacedFieldItems);
                placedFieldTraps.AddRange(placeInfo.PlacedFieldTraps);

                // Random floors carry no tips.
                return new FloorBuildResult(floor, playerLoc, placedEnemies.ToArray(), placedFieldItems.ToArray(), placedFieldTraps.ToArray(), Enumerable.Empty<FieldTips>().ToArray());
            }
        }
    }
}
