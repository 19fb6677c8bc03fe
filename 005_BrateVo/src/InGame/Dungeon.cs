using System;
using BrateVo.DotRike;
using UniRx;
using WelneLio.Randoms;

namespace InGame
{
    /// <summary>
    /// The dungeon being played: which dungeon and character, the floor the player is on, and
    /// the seed every random floor of the run is built from.
    /// </summary>
    public class Dungeon
    {
        readonly DungeonMaster _master;
        readonly int[] _floorIds;
        readonly ReactiveProperty<int> _floorNumber;

        /// <summary>
        /// floorIds are the floor ids of the dungeon's FloorMaster, one a floor from the first.
        /// </summary>
        public Dungeon(DungeonMaster master, int[] floorIds, CharacterMaster characterMaster, int floorGenerationRandomSeed, int floorNumber)
        {
            _master = master;
            _floorIds = floorIds;
            CharacterMaster = characterMaster;
            FloorGenerationRandomSeed = floorGenerationRandomSeed;
            _floorNumber = new ReactiveProperty<int>(floorNumber);
        }

        public CharacterMaster CharacterMaster { get; private set; }
        public int FloorGenerationRandomSeed { get; private set; }

        /// <summary>
        /// From 1 at the top; 0 or below is a debug floor.
        /// </summary>
        public int FloorNumber
        {
            get { return _floorNumber.Value; }
            set { _floorNumber.Value = value; }
        }

        public IObservable<int> ObserveFloorNumberChanged { get { return _floorNumber; } }

        /// <summary>
        /// The floor id of the current floor (the id of its FloorSettingMaster); 0 off the list.
        /// </summary>
        public int FloorId
        {
            get { return FloorNumber >= 1 && FloorNumber <= _floorIds.Length ? _floorIds[FloorNumber - 1] : 0; }
        }

        public bool IsBottomFloor { get { return FloorNumber >= _master.FloorCount; } }
        public bool IsTimeAttack { get { return _master.IsTimeAttack; } }

        /// <summary>
        /// Only a normal dungeon lays items that lead out of it; tutorial, puzzle, boss rush and
        /// time attack runs are not to be left that way.
        /// </summary>
        public bool IsExcludeDungeonEscapeItemInFloorPlacement { get { return !_master.IsNormal; } }

        /// <summary>
        /// Which item categories start identified: all unless the dungeon names some as
        /// unidentifiable.
        /// </summary>
        public ItemIdentificationType ItemIdentificationFlags
        {
            get { return ItemIdentificationType.All & ~(ItemIdentificationType)(int)_master.UnidentifiableItemType; }
        }

        /// <summary>
        /// The chance (per ten thousand) that a new item of the type is cursed.
        /// </summary>
        public int CurseProbability(ItemCategoryType type)
        {
            switch (type)
            {
                case ItemCategoryType.Weapon:
                case ItemCategoryType.Shield:
                    return _master.WeaponAndShieldCurseProbability;
                case ItemCategoryType.Accessory:
                    return _master.AccessoryCurseProbability;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// A new item found on this floor: a bundle of 5 to 15 arrows, a wand with 3 to 6 uses,
        /// 10 to 50 gold a floor deep, anything else with Value 0; and a bonus ability from the
        /// dungeon's lottery for the floor.
        /// </summary>
        public DungeonItem CreateItem(ItemMaster itemMaster, RandomBase random, ItemIdentificationType identificationFlags)
        {
            int value;
            switch (itemMaster.Type)
            {
                case ItemCategoryType.Arrow: value = random.Next(5, 16); break;
                case ItemCategoryType.Wand: value = random.Next(3, 7); break;
                case ItemCategoryType.Gold: value = random.Next(10, 51) * Math.Max(1, FloorNumber); break;
                default: value = 0; break;
            }
            var bonusAbility = _master.LotteryAbility(itemMaster, FloorNumber, random);
            return DungeonItemFactory.CreateWithValue(itemMaster, value, bonusAbility, identificationFlags);
        }
    }
}
