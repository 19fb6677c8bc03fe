/*
 * Marks numbers, status names and system text with one fixed ColorConstants colour per kind
 * through ToRichText, so the message log can paste them into its format strings; item names come
 * from the item's own MessageItemName.
 */
using BrateVo.DotRike;

namespace InGame
{
    /// <summary>
    /// The colours of the message log's words: damage, healing, good news, statuses, system
    /// notices and item names.
    /// </summary>
    public static class MessageManager
    {
        public static string MessageDamage(int damage)
        {
            return damage.ToString().ToRichText(ColorConstants.DamageColor);
        }

        public static string MessageHeal(int heal)
        {
            return heal.ToString().ToRichText(ColorConstants.HealColor);
        }

        /// <summary>
        /// Takes any value through ToString, so a null value throws here.
        /// </summary>
        public static string MessagePositive(object value)
        {
            return value.ToString().ToRichText(ColorConstants.PositiveColor);
        }

        public static string MessageStatus(StatusType statusType)
        {
            return statusType.GetDisplayName().ToRichText(ColorConstants.StatusColor);
        }

        public static string MessageSystem(string message)
        {
            return message.ToRichText(ColorConstants.SystemMessageColor);
        }

        public static string MessageItemName(DungeonItem item)
        {
            return item.MessageItemName();
        }
    }
}
