namespace BrateVo.DotRike
{
    public static class BuildNumber
    {
        /// <summary>
        /// The build of the running program (its assembly's version).
        /// </summary>
        public static string GetBuildNumber()
        {
            return typeof(BuildNumber).Assembly.GetName().Version.ToString();
        }
    }
}
