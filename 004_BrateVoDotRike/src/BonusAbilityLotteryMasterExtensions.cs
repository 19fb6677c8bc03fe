/*
 * Bonus abilities are drawn from a lottery master chosen by the item's category. Each master holds
 * tables keyed by rank, and a request above the highest rank uses the highest table.
 * LotteryAbility first raises the item's rank by an offset rolled out of 100, then draws one table
 * entry with weights out of 10000. RedrawAbility draws at a given rank but rejects the same
 * ability at an equal or lower value, and it calls CanRedraw first so its retry loop only starts
 * when an acceptable entry can actually come up. Both return null when the category has no lottery
 * master or no table matches the rank.
 */
namespace BrateVo.DotRike
{
    using System.Linq;
    using WelneLio.Randoms;

    /// <summary>
    /// ボーナス能力を抽選するための拡張メソッドです。
    /// </summary>
    public static class BonusAbilityLotteryMasterExtensions
    {
        /// <summary>
        /// ボーナス能力を抽選して返します。
        /// </summary>
        /// <param name="repository"> マスターデータリポジトリ。</param>
        /// <param name="bonusAbilityRankLotteryItems"> ボーナス能力抽選アイテムのリスト。</param>
        /// <param name="itemMaster">アイテムマスタ。</param>
        /// <param name="random">乱数生成器。</param>
        /// <returns> 抽選されたボーナス能力。</returns>
        public static BonusAbility LotteryAbility(
            this MasterRepository repository,
            BonusAbilityRankLotteryItem[] bonusAbilityRankLotteryItems,
            ItemMaster itemMaster,
            RandomBase random)
        {
            var lotteryMaster = repository.GetBonusAbilityLottery(itemMaster.Type);
            if (lotteryMaster == null)
                return null;
            // Example: an item of Rank 3 whose rolled offset is 1 draws from the rank 4 table, or
            // from the top table if rank 4 is above it.
            var bonusRank = itemMaster.Rank + GetRandomValue(bonusAbilityRankLotteryItems, random);
            return lotteryMaster.GetRandomAbility(bonusRank, random);
        }

        /// <summary>
        /// ボーナス能力を抽選して返します。
        /// </summary>
        /// <param name="repository"> マスターデータリポジトリ。</param>
        /// <param name="oldAbility">更新対象のボーナス能力。</param>
        /// <param name="itemMaster">アイテムマスタ。</param>
        /// <param name="random">乱数生成器。</param>
        /// <returns> 抽選されたボーナス能力。</returns>
        public static BonusAbility RedrawAbility(this MasterRepository repository, int rank, Ability oldAbility, ItemMaster itemMaster, RandomBase random)
        {
            var lotteryMaster = repository.GetBonusAbilityLottery(itemMaster.Type);
            if (lotteryMaster == null)
                return null;
            // Redraws until a different ability or a strictly stronger same ability appears. If
            // the table at this rank can't produce one, null is returned instead.
            if (!CanRedraw(lotteryMaster, rank, oldAbility))
                return null;
            while (true)
            {
                var bonusAbility = lotteryMaster.GetRandomAbility(rank, random);
                // A null draw means the roll fell past the table's summed weights, so it is simply
                // rolled again.
                if (bonusAbility == null)
                    continue;
                // 同じ能力で、値よりも小さくなる場合は抹消
                if (bonusAbility.Ability.Id == oldAbility.Id && bonusAbility.Ability.Value <= oldAbility.Value)
                    continue;
                return bonusAbility;
            }
        }

        /// <summary>
        /// 指定されたランクの抽選表から、更新対象とは異なるか、より強い能力が抽選され得るかを返します。
        /// </summary>
        private static bool CanRedraw(BonusAbilityLotteryMaster lotteryMaster, int rank, Ability oldAbility)
        {
            var maxRank = lotteryMaster.LotteryTables.Max(x => x.Rank);
            var table = lotteryMaster.LotteryTables.FirstOrDefault(x => x.Rank == System.Math.Min(rank, maxRank));
            if (table == null)
                return false;
            var total = 0;
            foreach (var item in table.Items)
            {
                // An entry can be drawn only if its weights start below 10000, since
                // GetRandomAbility rolls 0 to 9999. With weights 6000, 4000 and 500, the third
                // starts at 10000 and is not counted.
                if (total < 10000 && item.Probability > 0
                    && (item.Ability.Id != oldAbility.Id || item.Ability.Value > oldAbility.Value))
                    return true;
                total += item.Probability;
            }

            return false;
        }

        /// <summary>
        /// 指定された抽選情報にもとづいて、ボーナススキルのランクを算出して返します。
        /// </summary>
        /// <param name="bonusAbilityRankLotteryItems">ボーナス能力のランクアイテムのリスト。</param>
        /// <param name="random"> 乱数生成器。</param>
        /// <returns> 指定された抽選情報にもとづいて、ボーナススキルのランクを算出して返す。</returns>
        private static int GetRandomValue(
            System.Collections.Generic.IEnumerable<BonusAbilityRankLotteryItem> bonusAbilityRankLotteryItems,
            RandomBase random)
        {
            // Rank offsets use percentages: with items (0:70, 1:25, 2:5), a roll of 80 passes 70,
            // stops at 95 and returns 1.
            var result = random.Next(100);
            var t = 0;
            foreach (var item in bonusAbilityRankLotteryItems)
            {
                t += item.Probability;
                if (result < t)
                    return item.Value;
            }

            // A roll past the summed probabilities, or an empty list, adds no rank.
            return 0;
        }

        /// <summary>
        /// ボーナス能力抽選表を抽選して返します。
        /// </summary>
        /// <param name="lotteryMaster"> ボーナス能力抽選マスタ。</param>
        /// <param name="rank"> ランク。</param>
        /// <param name="random">乱数生成器。</param>
        /// <returns> 抽選されたボーナス能力。</returns>
        private static BonusAbility GetRandomAbility(
            this BonusAbilityLotteryMaster lotteryMaster,
            int rank,
            RandomBase random)
        {
            var maxRank = lotteryMaster.LotteryTables.Max(x => x.Rank);
            if (rank > maxRank)
                rank = maxRank;

            // A rank below the top that has no table of its own gives null rather than falling to
            // a nearby rank.
            var table = lotteryMaster.LotteryTables.FirstOrDefault(x => x.Rank == rank);
            if (table == null)
                return null;
            var result = random.Next(10000);

            var total = 0;
            foreach (var item in table.Items)
            {
                total += item.Probability;

                if (result < total)
                    return new BonusAbility(rank, item.Ability);
            }

            return null;
        }
    }
}
