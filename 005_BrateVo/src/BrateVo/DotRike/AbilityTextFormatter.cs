/*
 * Turns an ability into the display text shown for it: a single switch on the ability id picks a
 * term from TermDefinition.Ability and, for most ids, a small helper that decides how Value is
 * written. Each helper returns just the term when isDetail is false and adds the value only in
 * detail mode, so one call serves both short and detailed views. The helpers read Value in
 * different scales: as hundredths of a multiplier, as a whole percent, as hundredths of a percent,
 * or as a signed amount. A null ability or an id the switch does not list yields an empty string.
 */
using UnityEngine;
using UniRx;

namespace BrateVo.DotRike
{
    public static class AbilityTextFormatter
    {
        /// <summary>
        /// Value is hundredths of a multiplier: Value 150 in detail mode gives the term followed by
        /// "x1.5", with one decimal place.
        /// </summary>
        private static string FormatFactor(Ability ability, string termName, bool isDetail)
        {
            return isDetail ? string.Format("{0}x{1:F1}", termName, ability.Value / 100f) : termName;
        }
        /// <summary>
        /// A Value of exactly 100 always returns the invalidity term, even in detail mode. Any
        /// other value returns the resistance term, with the raw percent only in detail mode, so
        /// Value 30 gives the term followed by "(30%)".
        /// </summary>
        private static string FormatPercent(Ability ability, string termNameInvalidity, string termNameResistance, bool isDetail)
        {
            if (ability.Value == 100)
            {
                return string.Format("{0}", termNameInvalidity);
            }

            return isDetail ? string.Format("{0}({1}%)", termNameResistance, ability.Value) : string.Format("{0}", termNameResistance);
        }
        /// <summary>
        /// Writes Value unchanged as a whole percent: Value 25 gives "(25%)" after the term.
        /// </summary>
        private static string FormatRawPercent(Ability ability, string termName, bool isDetail)
        {
            return isDetail ? string.Format("{0}({1}%)", termName, ability.Value) : termName;
        }
        /// <summary>
        /// Value is hundredths of a percent: Value 250 gives "(2.5%)" after the term, with one
        /// decimal place.
        /// </summary>
        private static string FormatPercentF(Ability ability, string termName, bool isDetail)
        {
            return isDetail ? string.Format("{0}({1:F1}%)", termName, ability.Value / 100f) : termName;
        }
        /// <summary>
        /// The sectioned format puts an explicit sign on positive numbers: Value 20 gives "(+20)"
        /// and Value -5 gives "(-5)".
        /// </summary>
        private static string FormatValue(Ability ability, string termName, bool isDetail)
        {
            return isDetail ? string.Format("{0}({1:+#;-#;})", termName, ability.Value) : termName;
        }

        public static string Format(Ability ability, bool isDetail)
        {
            // A null ability returns an empty string rather than throwing, so callers can pass an
            // unset slot directly.
            if (ability == null)
            {
                return string.Empty;
            }

            switch (ability.Id)
            {
                //種族キラーアップ
                case AbilityType.BeastKillerUp: return FormatFactor(ability, TermDefinition.Ability.BeastKiller, isDetail);
                case AbilityType.InorganicKillerUp: return FormatFactor(ability, TermDefinition.Ability.InorganicKiller, isDetail);
                case AbilityType.DemiHumanKillerUp: return FormatFactor(ability, TermDefinition.Ability.DemiHumanKiller, isDetail);
                case AbilityType.DragonKillerUp: return FormatFactor(ability, TermDefinition.Ability.DragonKiller, isDetail);
                case AbilityType.SlimeKillerUp: return FormatFactor(ability, TermDefinition.Ability.SlimeKiller, isDetail);
                case AbilityType.PlantKillerUp: return FormatFactor(ability, TermDefinition.Ability.PlantKiller, isDetail);
                case AbilityType.DevilKillerUp: return FormatFactor(ability, TermDefinition.Ability.DevilKiller, isDetail);
                //種族プロテクター
                case AbilityType.BeastProtectorUp: return FormatFactor(ability, TermDefinition.Ability.BeastProtector, isDetail);
                case AbilityType.InorganicProtectorUp: return FormatFactor(ability, TermDefinition.Ability.InorganicProtector, isDetail);
                case AbilityType.DemiHumanProtectorUp: return FormatFactor(ability, TermDefinition.Ability.DemiHumanProtector, isDetail);
                case AbilityType.DragonProtectorUp: return FormatFactor(ability, TermDefinition.Ability.DragonProtector, isDetail);
                case AbilityType.SlimeProtectorUp: return FormatFactor(ability, TermDefinition.Ability.SlimeProtector, isDetail);
                case AbilityType.PlantProtectorUp: return FormatFactor(ability, TermDefinition.Ability.PlantProtector, isDetail);
                case AbilityType.DevilProtectorUp: return FormatFactor(ability, TermDefinition.Ability.DevilProtector, isDetail);

                //属性耐性
                case AbilityType.FireReduction: return TermDefinition.Ability.FireReduction;
                // These ids, like the other lines that return a term directly, ignore both Value
                // and isDetail.
                case AbilityType.DefenseUp: return TermDefinition.Ability.DefenseUp;
                case AbilityType.BlastReduction: return FormatRawPercent(ability, TermDefinition.Ability.BlastReduction, isDetail);
                case AbilityType.OffenseUp: return TermDefinition.Ability.OffenseUp;

                //状態異常無効
                case AbilityType.Blindness: return FormatPercent(ability, TermDefinition.Ability.BlindnessInvalidity, TermDefinition.Ability.BlindnessResistance, isDetail);
                case AbilityType.DeepSleep: return FormatPercent(ability, TermDefinition.Ability.DeepSleepInvalidity, TermDefinition.Ability.DeepSleepResistance, isDetail);
                case AbilityType.Confusion: return FormatPercent(ability, TermDefinition.Ability.ConfusionInvalidity, TermDefinition.Ability.ConfusionResistance, isDetail);
                case AbilityType.DoubleSpeed: return FormatPercent(ability, TermDefinition.Ability.DoubleSpeedInvalidity, TermDefinition.Ability.DoubleSpeedResistance, isDetail);
                case AbilityType.HalfSpeed: return FormatPercent(ability, TermDefinition.Ability.HalfSpeedInvalidity, TermDefinition.Ability.HalfSpeedResistance, isDetail);
                case AbilityType.Poison: return FormatPercent(ability, TermDefinition.Ability.PoisonInvalidity, TermDefinition.Ability.PoisonResistance, isDetail);
                case AbilityType.Downgrade: return FormatPercent(ability, TermDefinition.Ability.DowngradeInvalidity, TermDefinition.Ability.DowngradeResistance, isDetail);
                case AbilityType.Shield: return FormatPercent(ability, TermDefinition.Ability.DowngradeInvalidity, TermDefinition.Ability.DowngradeResistance, isDetail);
                case AbilityType.Weapon: return FormatPercent(ability, TermDefinition.Ability.DowngradeInvalidity, TermDefinition.Ability.DowngradeResistance, isDetail);
                case AbilityType.SwapLoc: return FormatPercent(ability, TermDefinition.Ability.SwapLocInvalidity, TermDefinition.Ability.SwapLocResistance, isDetail);
                case AbilityType.Warp: return FormatPercent(ability, TermDefinition.Ability.WarpInvalidity, TermDefinition.Ability.WarpResistance, isDetail);
                case AbilityType.Seal: return FormatPercent(ability, TermDefinition.Ability.SealInvalidity, TermDefinition.Ability.SealResistance, isDetail);
                case AbilityType.Starving: return TermDefinition.Ability.MaintainSatiety;
                // Formats the same way as FormatRawPercent, but inline, giving the trap term plus
                // a whole percent in detail mode.
                case AbilityType.TrapInvalid: return isDetail ? string.Format("{0}({1}%)", TermDefinition.Ability.NoEffectTrap, ability.Value) : TermDefinition.Ability.NoEffectTrap;

                //スピード
                case AbilityType.SpeedUp: return ability.Value > 100 ? TermDefinition.Ability.SatietySpeedUp : TermDefinition.Ability.SatietySpeedDown;

                //経験値獲得率
                case AbilityType.ExpUp: return FormatFactor(ability, TermDefinition.Ability.ExpUp, isDetail);

                //命中率
                case AbilityType.AccuracyUp: return FormatPercentF(ability, TermDefinition.Ability.AccuracyUp, isDetail);

                //クリティカル率
                case AbilityType.CriticalHitUp: return FormatPercentF(ability, TermDefinition.Ability.CriticalHitUp, isDetail);

                //必中アロー
                case AbilityType.SureHitArrow: return TermDefinition.Ability.SureHitArrow;

                // Evasion uses the same hundredths-of-a-percent scale as accuracy and critical
                // rate.
                case AbilityType.EvasionUp: return FormatPercentF(ability, TermDefinition.Ability.EvasionUp, isDetail);

                //雑魚敵分裂しない
                case AbilityType.DisallowEnemyDivision: return TermDefinition.Ability.DisallowEnemyDivision;

                //射撃貫通
                case AbilityType.ThroughArrow: return TermDefinition.Ability.ThroughArrow;

                //ＨＰ上昇
                case AbilityType.MaxHpUp: return FormatValue(ability, TermDefinition.Ability.MaxHpUp, isDetail);

                //つまずき無効
                case AbilityType.Trip: return FormatPercent(ability, TermDefinition.Ability.TripInvalidity, TermDefinition.Ability.TripResistance, isDetail);

                //呪い無効
                case AbilityType.Curse: return FormatPercent(ability, TermDefinition.Ability.CurseInvalidity, TermDefinition.Ability.CurseResistance, isDetail);

                // Any id not listed above produces no text.
                default: return string.Empty;
            }
        }
    }
}
