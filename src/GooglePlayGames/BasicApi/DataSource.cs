namespace GooglePlayGames.BasicApi
{
    /// <summary>Selects whether to retrieve values from cache or the network.</summary>
    public enum DataSource
    {
        /// <summary>Forces a reload of the data from the server.</summary>
        ReadNetworkOnly = 1,

        /// <summary>
        /// Data can be retrieved from either cache or the network.
        /// </summary>
        ReadCacheOrNetwork = 0,
    }
}
