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
        /// Highest bit in use is 0x1000000, which still fits in a 32-bit int.
        /// </summary>
        Adversity                = 0x1000000, // 逆境
    }
}
