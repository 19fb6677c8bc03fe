/*
 * Steal attempt outcomes, with fixed numeric values 0 to 3.
 */
namespace InGame
{
    public enum StealResultType
    {
        Success = 0,        // 盗成功(奪取成功)
        Failure = 1,        // 盗失敗(奪取失敗)
        BaggageFull = 2,    // 荷物が満タン
        NoItem = 3,         // 盗むアイテムがない
    }
}
