using System;

namespace BrateVo.DotRike
{
    /// <summary>
    /// Bit flags that combine on one unit, so each member must be a distinct power of two.
    /// </summary>
    [Flags]
    public enum StatusType
    {
        /// <summary>
        /// None is 0x1, not zero, so a value of zero is not None and None can be OR-ed with other
        /// flags.
        /// </summary>
        None                     = 0x1,    // 異常無し

        // 状態異常
        LightSleep               = 0x2,    // 軽眠り
        DeepSleep                = 0x4,    // 爆睡
        Sleep                    = 0x8,    // 眠り
        Nemuri                   = Sleep,
        Blindness                = 0x10,    // 盲目
        /// <summary>
        /// 0x20 is skipped, so the next flag jumps from 0x10 to 0x40.
        /// </summary>
        Eyewash                  = 0x40,  // 目潰し
        /// <summary>
        /// Holding this flag shows enemies on the map.
        /// </summary>
        RevealEnemy              = 0x80,  // 敵の表示
        Confusion                = 0x100,  // 混乱
        OffenseUp                = 0x200,  // 攻撃力上昇
        DefenseUp                = 0x400,  // 防御力上昇
        DoubleSpeed              = 0x800,  // ２倍速
        HalfSpeed                = 0x1000,  // 半速
        Seal                     = 0x2000,  // 封印
        Invincible               = 0x4000,  // 無敵
        PersistentPoison         = 0x8000,  // 持続毒
        Stealth                  = 0x10000, // 隠密
        PromiseCrystalDrop       = 0x20000, // 約束の結晶ドロップ
        ItemDropProbabilityBonus = 0x40000, // アイテムドロップ確率UP
        ExpBonus                 = 0x80000, // EXPボーナス
        Shadowbind               = 0x100000, // 影縫い
        DirectAttackReflection   = 0x200000, // 直接アタックリフレクション
        Awakening                = 0x400000, // 覚醒
        TimeBomb                 = 0x800000, // 時限爆弾
        /// <summary>
        /// Highest bit of the masters' statuses; the dungeon-only ones below go up to 0x20000000.
        /// </summary>
        Adversity                = 0x1000000, // 逆境

        // Names the dungeon's code uses for the statuses above.
        Napping                  = LightSleep,
        ForcedSleep              = LightSleep,
        Dozed                    = DeepSleep,
        Deadly                   = DeepSleep,
        Ghost                    = Eyewash,
        Fast                     = DoubleSpeed,
        FastWalk                 = DoubleSpeed,
        Hyperactive              = DoubleSpeed,
        Sluggish                 = DoubleSpeed,
        Slow                     = HalfSpeed,
        WaitTurn                 = HalfSpeed,
        NoResponse               = Seal,
        MagicalAttack            = Seal,
        GuardStatus              = Invincible,
        ItemGuardHalf            = Invincible,
        FiftyPercentHpProtection = Invincible,
        Poison                   = PersistentPoison,
        Poison_PoisonLil         = PersistentPoison,
        Preparation2             = Stealth,
        Crystal                  = PromiseCrystalDrop,
        ShadowBind               = Shadowbind,
        Barrier                  = DirectAttackReflection,
        Zonk                     = Awakening,
        Medusa                   = TimeBomb,
        SelfDestruction          = TimeBomb,

        // Statuses that only the dungeon's code names; nothing in the masters applies them.
        Paralysis                = 0x2000000,
        Berserk                  = 0x4000000,
        Bless                    = 0x8000000,
        MissionObjective         = 0x10000000,
        Light                    = 0x20000000, // 明かり
    }
}
