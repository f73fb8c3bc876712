namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Interface defining callbacks that report endpoint lifecycle events.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// Handles the event in which an endpoint has been discovered.
        /// </summary>
        /// <param name="discoveredEndpoint">The endpoint that was found.</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// Handles the event in which an endpoint is no longer available to connect.
        /// </summary>
        /// <param name="lostEndpointId">The endpoint that is no longer available to connect.</param>
        void OnEndpointLost(string lostEndpointId);
    }
}
