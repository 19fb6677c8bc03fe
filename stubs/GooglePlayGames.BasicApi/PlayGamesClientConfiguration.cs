// Stand-in for the Google Play Games plugin (GooglePlayGames.BasicApi): client configuration and data source.
namespace GooglePlayGames.BasicApi
{
    public enum DataSource
    {
        ReadCacheOrNetwork = 0,
        ReadNetworkOnly = 1,
    }

    public struct PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new Builder().Build();

        private readonly bool m_EnableSavedGames;

        private PlayGamesClientConfiguration(Builder builder) { m_EnableSavedGames = builder.m_EnableSavedGames; }

        public bool EnableSavedGames { get { return m_EnableSavedGames; } }

        public class Builder
        {
            internal bool m_EnableSavedGames;

            public Builder EnableSavedGames()
            {
                m_EnableSavedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(this); }
        }
    }
}
