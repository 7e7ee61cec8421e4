/*
 * Listener receiving nearby messages, flagged reliable or not, and remote disconnects.
 */
namespace GooglePlayGames.BasicApi.Nearby
{
	public interface IMessageListener
	{
		void OnMessageReceived(string remoteEndpointId, byte[] data, bool isReliableMessage);

		void OnRemoteEndpointDisconnected(string remoteEndpointId);
	}
}
