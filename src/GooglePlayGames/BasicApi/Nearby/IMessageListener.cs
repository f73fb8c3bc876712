namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Interface define callback methods for receiving messages from connected endpoints.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Accepts a payload from a remote endpoint.
        /// </summary>
        /// <param name="remoteEndpointId">The identifier of the remote endpoint sending the
        /// message.</param>
        /// <param name="data">The payload sent from the remote endpoint.</param>
        /// <param name="isReliableMessage">True of the message was sent reliably, otherwise false.
        /// </param>
        void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

        /// <summary>
        /// Handles the event in which a remote endpoint has disconnected from us.
        /// </summary>
        /// <param name="remoteEndpointId">The remote endpoint that disconnected from us.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
