namespace InGame
{
    public static class Stubs
    {
        /// <summary>
        /// The one shared empty array of T.
        /// </summary>
        public static T[] Empty<T>()
        {
            return System.Array.Empty<T>();
        }
    }
}
