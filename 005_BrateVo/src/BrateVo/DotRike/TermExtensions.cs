/*
 * Extension methods that turn dates, time spans, fractions, unlock conditions and several enums
 * into display strings. Most wording comes from TermDefinition terms or format strings, and the
 * code only chooses which term to use and which values to pass in. Enum and condition switches
 * return an empty string for any case they do not list.
 */
using System;
using WelneLio;

namespace BrateVo.DotRike
{
    public static class TermExtensions
    {
        /// <summary>
        /// The Unix epoch at midnight UTC, used as the zero point in ToUnixTime.
        /// </summary>
        private static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static string Format(this DateTime dt)
        {
            // Month and day have no leading zero, and the hour is two-digit on a 24-hour clock.
            return dt.ToString("yyyy/M/d HH:mm");
        }

        public static string Format(this DateTimeOffset dt)
        {
            // The offset is converted to the device's local time before formatting.
            return Format(dt.LocalDateTime);
        }

        public static string FormatShortened(this DateTime dt)
        {
            return dt.ToString("M/d HH:mm");
        }

        public static string FormatShortened(this DateTimeOffset dt)
        {
            return FormatShortened(dt.LocalDateTime);
        }

        public static string FormatPast(this TimeSpan ts)
        {
            // The absolute value of Ticks makes past and future spans of the same length format
            // identically.
            TimeSpan absTs = new TimeSpan(Math.Abs(ts.Ticks));
            var sb = new System.Text.StringBuilder();

            // Only the largest unit reaching one is shown. For example, 1 day 5 hours gives the
            // days format with 1, 90 minutes gives the hours format with 1, and 59 seconds gives
            // the seconds format with 59.
            if (absTs.TotalDays >= 1)
            {
                sb.AppendFormat(TermDefinition.Common.Past_DaysFormat, absTs.Days);
            }
            else if (absTs.TotalHours >= 1)
            {
                sb.AppendFormat(TermDefinition.Common.Past_HoursFormat, absTs.Hours);
            }
            else if (absTs.TotalMinutes >= 1)
            {
                sb.AppendFormat(TermDefinition.Common.Past_MinutesFormat, absTs.Minutes);
            }
            else
            {
                sb.AppendFormat(TermDefinition.Common.Past_SecondsFormat, absTs.Seconds);
            }

            return sb.ToString();
        }

        public static string FormatDigital(this TimeSpan ts)
        {
            // Hours come from the truncated TotalHours, so they are not capped at 23. For example,
            // 26h 5m 3s passes 26, 5 and 3. Spans under one hour, including negative ones, take
            // the minutes branch.
            if ((int)ts.TotalHours > 0)
            {
                return string.Format(TermDefinition.Common.HoursTimeSpanFormat, (int)ts.TotalHours, ts.Minutes, ts.Seconds);
            }
            else
            {
                return string.Format(TermDefinition.Common.MinutesTimeSpanFormat, ts.Minutes, ts.Seconds);
            }
        }

        public static string Format(this TimeSpan ts)
        {
            if (ts.TotalDays >= 1)
            {
                // Days is only the whole-day part, so 1 day 12 hours passes 1 day and 12 hours.
                // How it prints depends on the format string.
                return string.Format(TermDefinition.Common.DaysTimeSpanFormat, ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
            }
            else if (ts.TotalHours >= 1)
            {
                // Because TotalDays is below 1 here, Hours equals the whole hours.
                return string.Format(TermDefinition.Common.HoursTimeSpanFormat, ts.Hours, ts.Minutes, ts.Seconds);
            }
            else
            {
                return string.Format(TermDefinition.Common.MinutesTimeSpanFormat, ts.Minutes, ts.Seconds);   
            }
        }

        public static long ToUnixTime(this DateTimeOffset dt)
        {
            // Takes the UTC instant minus the epoch. The cast truncates toward zero, so 1.9
            // seconds past the epoch gives 1.
            var diff = dt.UtcDateTime - UNIX_EPOCH;
            return (long)diff.TotalSeconds;
        }

        public static string Format(this WelneLio.Common.Fraction<int> fraction)
        {
            return FormatFraction(fraction.Top, fraction.Bottom);
        }

        /// <summary>
        /// Both int parts widen to long, and each part is formatted by ToSeparateString.
        /// </summary>
        private static string FormatFraction(long top, long bottom)
        {
            return string.Format("{0}/{1}", top.ToSeparateString(), bottom.ToSeparateString());
        }

        #region UnlockConditionExtensions

        public static string Format(this UnlockCondition unlockCondition)
        {
            // The Discriminator value decides which subtype the condition is cast to, so the two
            // must agree or the cast throws.
            switch (unlockCondition.Discriminator)
            {
                case UnlockConditionType.Dungeon:
                    {
                        var dungeonCondition = (UnlockConditionDungeon)unlockCondition;
                        return string.Format(TermDefinition.Common.UnlockConditionDungeonFormat,
                                             dungeonCondition.DungeonMaster.DungeonName,
                                             dungeonCondition.Count);
                    }
                case UnlockConditionType.Expedition:
                    {
                        var expeditionCondition = (UnlockConditionExpedition)unlockCondition;
                        return string.Format(TermDefinition.Common.UnlockConditionExpeditionFormat,
                                             expeditionCondition.ExpeditionMaster.Name,
                                             expeditionCondition.Count);
                    }
                case UnlockConditionType.Paid:
                    {
                        var paidCondition = (UnlockConditionPaid)unlockCondition;
                        // A null Price selects the in-app purchase text. Any Price value selects
                        // the gold text.
                        return paidCondition.ProductMaster.Price == null
                                   ? TermDefinition.Common.UnlockConditionBuyInApplicationPurchase
                                   : TermDefinition.Common.UnlockConditionBuyGold;
                    }
                default:
                    return string.Empty;
            }
        }

        #endregion

        #region 比較表示に関する拡張メソッド

        /// <summary>
        /// [属性 : 現在値 → 更新値] のような比較表示を生成する
        /// </summary>
        /// <param name="name">名前</param>
        /// <param name="val1">現在値</param>
        /// <param name="val2">更新値</param>
        /// <param name="isUnidentified">鑑定情報の有無</param>
        /// <returns>比較表示</returns>
        public static string FormatComparisonText(string name, int? val1, int val2, bool isUnidentified)
        {
            // A missing current value is compared and shown as 0.
            int oldValue = (val1.HasValue) ? val1.Value : 0;
            var valColor = string.Empty;

            // The color reflects the direction of change. For example, val1 null and val2 3 gives
            // old value 0, and because 3 > 0 it uses PositiveColor and reads "name  0  →  3".
            if (val2 > oldValue)
            {
                valColor = ColorConstants.PositiveColor;
            }
            else if (oldValue > val2)
            {
                valColor = ColorConstants.NegativeColor;
            }
            else
            {
                valColor = "white";
            }

            // Only the new value, with "±?" when unidentified, is wrapped in rich-text color.
            var newValue = val2.ToString() + (isUnidentified ? "±?" : string.Empty);
            return string.Format("{0}  {1}  →  {2}",
                                 name,
                                 oldValue,
                                 newValue.ToRichText(valColor));
        }

        #endregion

        #region HomeItemSelectionDialogExtensions

        public static string FormatItemCountFormat(this ItemStorageType type)
        {
            // Only the bag and warehouse storage types have count labels.
            switch (type)
            {
                case ItemStorageType.Bag:
                    return TermDefinition.HomeItemSelectionDialog.StorageCountOfBaggage;
                case ItemStorageType.WareHouse:
                    return TermDefinition.HomeItemSelectionDialog.StorageCountOfStorehouse;
                default:
                    return string.Empty;
            }
        }

        #endregion

        #region EnemyTypeExtensions

        /// <summary>
        /// Each of the seven listed types maps to its own term.
        /// </summary>
        public static string Format(this EnemyType type)
        {
            switch (type)
            {
                case EnemyType.Beast:
                    return TermDefinition.EnemyType.Beast;
                case EnemyType.Inorganic:
                    return TermDefinition.EnemyType.Inorganic;
                case EnemyType.DemiHuman:
                    return TermDefinition.EnemyType.DemiHuman;
                case EnemyType.Dragon:
                    return TermDefinition.EnemyType.Dragon;
                case EnemyType.Slime:
                    return TermDefinition.EnemyType.Slime;
                case EnemyType.Plant:
                    return TermDefinition.EnemyType.Plant;
                case EnemyType.Devil:
                    return TermDefinition.EnemyType.Devil;
                default:
                    return string.Empty;
            }
        }

        #endregion

        #region SettingConfigExtensions

        public static string Format(this bool value, string format)
        {
            // format must contain a {0} placeholder, which receives the On or Off term.
            return string.Format(format, value ? TermDefinition.Common.On : TermDefinition.Common.Off);
        }

        #endregion

        #region DungeonAchievementType

        public static string Format(this DungeonAchievementType type)
        {
            // Clear uses the achievement-type term. The other three listed types reuse the dungeon
            // detail dialog's count labels.
            switch (type)
            {
                case DungeonAchievementType.Clear:
                    return TermDefinition.DungeonAchievementType.Clear;
                case DungeonAchievementType.SpecialClear:
                    return TermDefinition.DungeonDetailDialog.SpecialClearCountLabel;
                case DungeonAchievementType.SpecialClearFromCheckpoint:
                    return TermDefinition.DungeonDetailDialog.SpecialClearFromCheckpointCountLabel;
                case DungeonAchievementType.TargetTimeClear:
                    return TermDefinition.DungeonDetailDialog.TargetTimeClearedCountLabel;
                default:
                    return string.Empty;
            }
        }

        #endregion
    }
}
