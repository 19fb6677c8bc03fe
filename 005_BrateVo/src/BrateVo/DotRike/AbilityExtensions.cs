namespace BrateVo.DotRike
{
    public static class AbilityExtensions
    {
        /// <summary>
        /// The ability as text (AbilityTextFormatter), in detail (with its value) or short.
        /// </summary>
        public static string GetAbilityText(this Ability ability, bool isDetail = true)
        {
            return AbilityTextFormatter.Format(ability, isDetail);
        }
    }
}
