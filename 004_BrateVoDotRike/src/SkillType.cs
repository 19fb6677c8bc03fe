/*
 * Skill identifiers grouped by their leading digits: 1xxx recovery, attacks, single-target
 * statuses and movement or equipment effects; 2xxx room-wide and reading or upgrade effects; 3xxx
 * underfoot and enemy-only skills; 4xxx enemy, boss and event skills; 5xxx crystal effects; 6400
 * explosion. The last entries add alias names and further ids that fall inside these ranges. A
 * value's range, not its place in the declaration, tells its group.
 */
namespace BrateVo.DotRike
{
    public enum SkillType
    {
        /// <summary>
        /// What a trap without a skill reports (TrapMaster.SkillId).
        /// </summary>
        Invalid = -1,
        /// <summary>
        /// None is 0 and so is default(SkillType). It differs from Invalid (-1), so a test against
        /// one name does not catch the other.
        /// </summary>
        None = 0,

        // 1100～ 回復
        CureHp = 1100,
        Bread = 1101,
        MoldyBread = 1102,
        RecoverPower = 1103,
        RecoverPersistentPoison = 1104,
        Elixir = 1105,
        CureHpAndHunger = 1106,

        // 1200～ 攻撃
        SimpleDamage = 1200,
        FrontLineDamage = 1201,
        /// <summary>
        /// Thrust is 1203 and no member takes 1202, so ids within a range are not contiguous and
        /// cannot be walked by incrementing.
        /// </summary>
        Thrust = 1203,
        IceRod = 1204,

        // 1300～ 単体状態異常
        DeepSleep = 1300,
        /// <summary>
        /// Several names here also exist in StatusType with different numbers, so casting one enum
        /// to the other does not carry the meaning across. Confusion is 1301 here but 0x100 in
        /// StatusType.
        /// </summary>
        Confusion = 1301,
        Eyewash = 1302,
        OffenseUp = 1303,
        DefenseUp = 1304,
        DoubleSpeed = 1305,
        Blind = 1306,
        HalfSpeed = 1307,
        Invincible = 1308,
        PersistentPoison = 1309,
        Stealth = 1310,
        PromiseCrystalDrop = 1311,
        Shadowbind = 1312,
        DirectAttackReflection = 1313,
        Awakening = 1314,
        TimeBomb = 1315,
        Adversity = 1316,

        // 1400～
        Warp = 1400,
        SwapLoc = 1401,
        DowngradeEquippedWeapon = 1402,
        DowngradeEquippedShield = 1403,
        DecreaseSatiety = 1404,
        MoveNextFloor = 1405,
        DowngradeEquippedWeaponOrShield = 1406,
        Seal = 1407,

        // 2200～ 範囲状態異常
        DamageInRoom = 2200,

        // 2400～
        IdentifyItem = 2400,
        EnemyTransformation = 2402,
        DisplayMinimap = 2403,
        UpgradeEquippedWeapon = 2404,
        UpgradeEquippedSheild = 2405,
        RevealFloorItemAll = 2406,
        RevealFloorEnemyAll = 2407,
        EnemyDivision = 2408,
        MaxHpUp = 2409,
        MaxPowerUp = 2410,
        MaxSatietyUp = 2411,
        LevelUp = 2413,
        EscapeDungeon = 2414,
        AutoEscapeDungeon = 2415,
        RemoveCurse = 2416,
        Revive = 2418,
        SwapHp = 2419,
        HalveHp = 2420,
        DeepSleepInRoom = 2421,
        ForgetMinimapAndIncreaseSatiety = 2422,
        RouletteEnemyTransformation = 2423,
        RepairEquipment = 2424,
        BlindnessInRoom = 2425,
        FireOrDoubleSpeed = 2426,
        RandomPotion = 2427,

        // 3200～ 足元影響系
        TrapArrow = 3200,   // 矢の罠：自身に向かって矢が飛んでくる
    
        // 3400～ 敵専用
        SummonEnemyAround = 3400,
        Blast = 3401,
        Alert = 3402,
        DecayBread = 3403,
        Trip = 3404,
        RemoveEquipment = 3405,
        TrapCurse = 3406,

        // 4100～
        HealEnemy = 4100,

        // 4200～ ドラゴンシリーズ
        FireBreath = 4200,
        BossSkillAttack = 4202,
        BossDragonBeam = 4203,
        BabyDragonFireBreath = 4204,
        BlockerAttack = 4205,
        ShamanAttack = 4206,
        SideEffectCurseEquipment = 4207,
        ReflectorIceAttack = 4208,
        BreadPursuerLongDistanceAttack = 4209,
        SideEffectPoison = 4210,

        // 4300～ その他イベント系
        PinkQueenSlime = 4300,

        // 4400～
        Mimic = 4400,
        StealGold = 4401,
        StealItem = 4402,
        SwordSlimeFusion = 4403,
        DowngradeShieldAttack = 4404,
        AdditionalDowngradeShieldAttack = 4406,
        AdditionalPersistentPoison = 4407,
        RaccoonTransformation = 4408,
        LevelDown = 4409,
        AdditionalCurseEquipment = 4410,
        AdditionalDowngradeEquippedWeaponOrShield = 4411,
        BreadPursuerDispelStatus = 4412,
        KingSlimeSkill = 4413,
        MotherSlimeSkill = 4414,

        // 5100～ クリスタル回復
        CrystalHeal = 5100,
        CrystalHealAndCurePoison = 5101,
        CrystalSatisfiedAndElixir = 5102,
        CrystalHealHpAndSatiety = 5103,
        CrystalHealAndWarp = 5104,
        CrystalHealHpAndElixir = 5105,

        // 5200～ クリスタル攻撃
        CrystalAttackFront1 = 5200,
        CrystalAttackFront3 = 5201,
        CrystalSuccessiveAttack = 5202,
        CrystalAttackAndWarp = 5203,
        CrystalDestruct = 5204,
        CrystalDestructAndHalfSpeed = 5205,
        CrystalShoot3 = 5206,
        CrystalThroughShoot3 = 5207,
        CrystalAttackFrontForCriticalHit = 5208,
        CrystalAttackFront = 5209,
        CrystalFireballThrough = 5210,
        CrystalFireballFront3 = 5211,
        CrystalThrust = 5212,
        CrystalIceFront = 5213,
        CrystalPercentageDamageInFloor = 5214,
        CrystalAttackFront3AndItemDropProbabilityBonus = 5215,
        CrystalAttackAndHalfSpeed = 5216,
        CrystalAroundDamage = 5217,

        // 5300～ クリスタル状態異常
        CrystalConfusionInRoom = 5300,
        CrystalHalfSpeedInRoom = 5301,
        CrystalPersistentPoisonInRoom = 5302,
        CrystalDeepSleepInRoom = 5303,
        CrystalShadowbindInRoom = 5304,
        CrystalDirectAttackReflection = 5305,

        // 5400～ クリスタルあらゆる効果
        CrystalStealItemAndWarp = 5400,
        CrystalWarpStairsRoom = 5401,
        CrystalEnemyTransformationInRoom = 5402,
        CrystalEnemyTransformationToTargetInRoom = 5403,
        CrystalRedrawBonusAbility = 5404,
        CrystalNoEffectDowngradeEquippedShield = 5405,
        CrystalAttackAndStealItemAndWarp = 5406,
        CrystalIncreaseUsageCountForWand = 5407,
        CrystalStealth = 5408,
        CrystalSpark = 5409,
        CrystalBreakTrap = 5410,
        CrystalExpBonus = 5411,

        // 6400～ 爆発系スキル
        SelfDestruction = 6400,

        // Names the dungeon's enemy logic, floor builder and item acts use for the skills above.
        MaxHpPointIncrease = HealEnemy,
        SkillSwordSlimeFusion = SwordSlimeFusion,
        RandomWalkWithRoom = Mimic,
        Read_Identify_Treasure = IdentifyItem,
        TemporaryMaskMap = ForgetMinimapAndIncreaseSatiety,

        // Skills that only the dungeon's code names.
        MeltingPotion = 1107,
        Read_ForceIdentify_Stick = 2430,
        ArrowThrow = 3201,
        CrownSlimeThrust = 4415,
        CrownSlimePinkQueenSlime = 4416,
        RantouNoSekiei = 5412,
        TennenNoKaisyo = 5413,
    }
}
