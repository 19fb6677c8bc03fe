/*
 * Game-setting record of the Dungeon kind: fifteen int columns, with Id at index 0 and the dungeon
 * values at 1 to 14. They appear in the same order in the constructor, the registered field list
 * and all four accessor switches. The static constructor registers that layout with a factory and
 * the Dungeon discriminator. Because every column is an int, GetNumber and SetNumber cover the
 * same indices as Get and Set. BoostProductMaster is the only id this record resolves; the other
 * ids stay plain numbers.
 */
using GeneratedCommon.Reflection;
using GeneratedCommon.Serialization;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Settings of play in a dungeon: the player's limits and alerts, hit and wake-up probabilities (percent),
    /// the arrow item enemies shoot, and the tutorial character and boost product.
    /// </summary>
    public class GameSettingMasterDungeon : GameSettingMaster, IRecordAccessor, IRecordNumberAccessor
    {
        /// <summary>
        /// Dungeon is also the value the static constructor passes as the discriminator for this
        /// layout.
        /// </summary>
        public override GameSettingMasterType Discriminator => GameSettingMasterType.Dungeon;

        /// <summary>
        /// Kept as a raw id; nothing in this class resolves it to a master.
        /// </summary>
        public int TutorialCharacterMasterId { get; set; }

        /// <summary>
        /// BoostProductMaster turns this into a ProductMaster on each read.
        /// </summary>
        public int BoostProductMasterId { get; set; }

        /// <summary>
        /// Like the player values below, it is stored as given, and this record checks no bounds on
        /// it.
        /// </summary>
        public int FloorReplayTurns { get; set; }

        public int PlayerMaxHp { get; set; }

        public int PlayerMaxPower { get; set; }

        public int PlayerHpNaturalHealing { get; set; }

        /// <summary>
        /// Only stored here, and this record never compares it with any player value.
        /// </summary>
        public int PlayerHpAlertThreshold { get; set; }

        /// <summary>
        /// Only stored here, like the HP threshold above.
        /// </summary>
        public int PlayerSatietyAlertThreshold { get; set; }

        public int PlayerSatietyIncreaseValueByPotion { get; set; }

        /// <summary>
        /// An item id that this class does not resolve, unlike BoostProductMasterId.
        /// </summary>
        public int EnemyArrowItemId { get; set; }

        /// <summary>
        /// This value and the three hit probabilities below are stored without a range check, so a
        /// value below 0 or above 100 stays as read.
        /// </summary>
        public int DeepSleepWakeUpProbability { get; set; }

        public int PlayerArrowHitProbability { get; set; }

        public int PlayerItemHitProbability { get; set; }

        public int TrapArrowHitProbability { get; set; }

        /// <summary>
        /// Every parameter defaults to 0, so the parameterless factory in the static constructor
        /// gives a record with all fifteen columns at zero until Set or SetNumber fills them. Id is
        /// assigned after base(0), so the argument is what the record keeps.
        /// </summary>
        public GameSettingMasterDungeon(int id = default(int), int tutorialCharacterMasterId = default(int), int boostProductMasterId = default(int), int floorReplayTurns = default(int), int playerMaxHp = default(int), int playerMaxPower = default(int), int playerHpNaturalHealing = default(int), int playerHpAlertThreshold = default(int), int playerSatietyAlertThreshold = default(int), int playerSatietyIncreaseValueByPotion = default(int), int enemyArrowItemId = default(int), int deepSleepWakeUpProbability = default(int), int playerArrowHitProbability = default(int), int playerItemHitProbability = default(int), int trapArrowHitProbability = default(int))
            : base(0)
        {
            this.Id = id;
            this.TutorialCharacterMasterId = tutorialCharacterMasterId;
            this.BoostProductMasterId = boostProductMasterId;
            this.FloorReplayTurns = floorReplayTurns;
            this.PlayerMaxHp = playerMaxHp;
            this.PlayerMaxPower = playerMaxPower;
            this.PlayerHpNaturalHealing = playerHpNaturalHealing;
            this.PlayerHpAlertThreshold = playerHpAlertThreshold;
            this.PlayerSatietyAlertThreshold = playerSatietyAlertThreshold;
            this.PlayerSatietyIncreaseValueByPotion = playerSatietyIncreaseValueByPotion;
            this.EnemyArrowItemId = enemyArrowItemId;
            this.DeepSleepWakeUpProbability = deepSleepWakeUpProbability;
            this.PlayerArrowHitProbability = playerArrowHitProbability;
            this.PlayerItemHitProbability = playerItemHitProbability;
            this.TrapArrowHitProbability = trapArrowHitProbability;
        }

        static GameSettingMasterDungeon()
        {
            // Each index here must match the case labels in Get, GetNumber, Set and SetNumber, so
            // inserting a field means renumbering all five places together.
            TypeRepository.Register(
                typeof(GameSettingMasterDungeon),
                new MergedChildTypeInfo(
                    typeof(GameSettingMasterDungeon),
                    new RecordFieldInfo[]
                    {
                        new RecordFieldInfo(typeof(int), "id", 0, true),
                        new RecordFieldInfo(typeof(int), "tutorial_character_master_id", 1, true),
                        new RecordFieldInfo(typeof(int), "boost_product_master_id", 2, true),
                        new RecordFieldInfo(typeof(int), "floor_replay_turns", 3, true),
                        new RecordFieldInfo(typeof(int), "player_max_hp", 4, true),
                        new RecordFieldInfo(typeof(int), "player_max_power", 5, true),
                        new RecordFieldInfo(typeof(int), "player_hp_natural_healing", 6, true),
                        new RecordFieldInfo(typeof(int), "player_hp_alert_threshold", 7, true),
                        new RecordFieldInfo(typeof(int), "player_satiety_alert_threshold", 8, true),
                        new RecordFieldInfo(typeof(int), "player_satiety_increase_value_by_potion", 9, true),
                        new RecordFieldInfo(typeof(int), "enemy_arrow_item_id", 10, true),
                        new RecordFieldInfo(typeof(int), "deep_sleep_wake_up_probability", 11, true),
                        new RecordFieldInfo(typeof(int), "player_arrow_hit_probability", 12, true),
                        new RecordFieldInfo(typeof(int), "player_item_hit_probability", 13, true),
                        new RecordFieldInfo(typeof(int), "trap_arrow_hit_probability", 14, true),
                    },
                    521941221,
                    () => new GameSettingMasterDungeon(),
                    (int)GameSettingMasterType.Dungeon,
                    null));
        }

        /// <summary>
        /// For example, Get(4) returns PlayerMaxHp boxed as an int, while Get(15) or Get(-1)
        /// returns null instead of throwing.
        /// </summary>
        object IRecordAccessor.Get(int index)
        {
            switch (index)
            {
                case 0: return this.Id;
                case 1: return this.TutorialCharacterMasterId;
                case 2: return this.BoostProductMasterId;
                case 3: return this.FloorReplayTurns;
                case 4: return this.PlayerMaxHp;
                case 5: return this.PlayerMaxPower;
                case 6: return this.PlayerHpNaturalHealing;
                case 7: return this.PlayerHpAlertThreshold;
                case 8: return this.PlayerSatietyAlertThreshold;
                case 9: return this.PlayerSatietyIncreaseValueByPotion;
                case 10: return this.EnemyArrowItemId;
                case 11: return this.DeepSleepWakeUpProbability;
                case 12: return this.PlayerArrowHitProbability;
                case 13: return this.PlayerItemHitProbability;
                case 14: return this.TrapArrowHitProbability;
                default: return null;
            }
        }

        /// <summary>
        /// Because every column is an int, each index from 0 to 14 has a Number case, unlike the
        /// records that hold arrays. Out-of-range indices give default(Number).
        /// </summary>
        Number IRecordNumberAccessor.GetNumber(int index)
        {
            switch (index)
            {
                case 0: return (Number)this.Id;
                case 1: return (Number)this.TutorialCharacterMasterId;
                case 2: return (Number)this.BoostProductMasterId;
                case 3: return (Number)this.FloorReplayTurns;
                case 4: return (Number)this.PlayerMaxHp;
                case 5: return (Number)this.PlayerMaxPower;
                case 6: return (Number)this.PlayerHpNaturalHealing;
                case 7: return (Number)this.PlayerHpAlertThreshold;
                case 8: return (Number)this.PlayerSatietyAlertThreshold;
                case 9: return (Number)this.PlayerSatietyIncreaseValueByPotion;
                case 10: return (Number)this.EnemyArrowItemId;
                case 11: return (Number)this.DeepSleepWakeUpProbability;
                case 12: return (Number)this.PlayerArrowHitProbability;
                case 13: return (Number)this.PlayerItemHitProbability;
                case 14: return (Number)this.TrapArrowHitProbability;
                default: return default(Number);
            }
        }

        /// <summary>
        /// Each case unboxes: Set(4, 50) stores 50 in PlayerMaxHp, Set(4, 50L) throws
        /// InvalidCastException and Set(4, null) throws NullReferenceException. Indices outside 0
        /// to 14 are ignored without an error.
        /// </summary>
        void IRecordAccessor.Set(int index, object value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.TutorialCharacterMasterId = (int)value; break;
                case 2: this.BoostProductMasterId = (int)value; break;
                case 3: this.FloorReplayTurns = (int)value; break;
                case 4: this.PlayerMaxHp = (int)value; break;
                case 5: this.PlayerMaxPower = (int)value; break;
                case 6: this.PlayerHpNaturalHealing = (int)value; break;
                case 7: this.PlayerHpAlertThreshold = (int)value; break;
                case 8: this.PlayerSatietyAlertThreshold = (int)value; break;
                case 9: this.PlayerSatietyIncreaseValueByPotion = (int)value; break;
                case 10: this.EnemyArrowItemId = (int)value; break;
                case 11: this.DeepSleepWakeUpProbability = (int)value; break;
                case 12: this.PlayerArrowHitProbability = (int)value; break;
                case 13: this.PlayerItemHitProbability = (int)value; break;
                case 14: this.TrapArrowHitProbability = (int)value; break;
            }
        }

        /// <summary>
        /// Uses the same index map as Set, with the explicit conversion from Number to int.
        /// </summary>
        void IRecordNumberAccessor.SetNumber(int index, Number value)
        {
            switch (index)
            {
                case 0: this.Id = (int)value; break;
                case 1: this.TutorialCharacterMasterId = (int)value; break;
                case 2: this.BoostProductMasterId = (int)value; break;
                case 3: this.FloorReplayTurns = (int)value; break;
                case 4: this.PlayerMaxHp = (int)value; break;
                case 5: this.PlayerMaxPower = (int)value; break;
                case 6: this.PlayerHpNaturalHealing = (int)value; break;
                case 7: this.PlayerHpAlertThreshold = (int)value; break;
                case 8: this.PlayerSatietyAlertThreshold = (int)value; break;
                case 9: this.PlayerSatietyIncreaseValueByPotion = (int)value; break;
                case 10: this.EnemyArrowItemId = (int)value; break;
                case 11: this.DeepSleepWakeUpProbability = (int)value; break;
                case 12: this.PlayerArrowHitProbability = (int)value; break;
                case 13: this.PlayerItemHitProbability = (int)value; break;
                case 14: this.TrapArrowHitProbability = (int)value; break;
            }
        }

        /// <summary>
        /// Reads the repository stored by the inherited SetRepository, so it depends on that call;
        /// each read repeats the lookup.
        /// </summary>
        public ProductMaster BoostProductMaster
        {
            get { return this.MasterRepository.GetProduct(this.BoostProductMasterId); }
        }
    }
}
