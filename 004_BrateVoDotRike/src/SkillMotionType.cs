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

        // Names the dungeon's skill act uses: play the skill motion, feign an attack, or leave
        // the motion to the skill itself.
        Normal = OnlyPlay,
        Pretense = Attack,
        Void = Delegated,
    }
}
