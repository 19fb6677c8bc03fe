/*
 * Downcasts an unlock condition to its paid form when its discriminator says Paid, otherwise
 * returns null.
 */
namespace BrateVo.DotRike
{
    public static class UnlockConditionExtensions
    {
        public static UnlockConditionPaid GetUnlockConditionPaid(this UnlockCondition unlockCondition)
        {
            return unlockCondition == null || unlockCondition.Discriminator != UnlockConditionType.Paid
                ? null
                : (UnlockConditionPaid)unlockCondition;
        }
    }
}
