namespace BrateVo.DotRike
{
    public enum SkillMotionType
    {
        /// <summary>
        /// Zero is OnlyPlay, so an unset motion type only plays the motion.
        /// </summary>
        OnlyPlay = 0,
        Attack = 1,
        Delegated = 2,
    }
}
