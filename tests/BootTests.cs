/*
 * Boots the client in a World, waits for the Lobby scene, then checks that the network state is
 * CONNECTED, MessagePacket.Key is non-empty, a LobbyMainView exists and the server address is the
 * loopback address.
 */
using Assets.Scripts.Core.Network;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class BootTests
    {
        [Fact]
        public void LaunchReachesTheLobbyAfterTheKeyExchange()
        {
            using (var world = new World())
            {
                world.Until(() => SceneManager.GetActiveScene().name == "Lobby", "the Lobby scene");
                Assert.Equal(NetWorkState.CONNECTED, NetworkProcessor.NetWorkState);
                Assert.False(string.IsNullOrEmpty(MessagePacket.Key));
                Assert.NotNull(Object.FindObjectOfType<LobbyMainView>());
                Assert.Equal("127.0.0.1", ServerConfigs.ServerAddress);
            }
        }
    }
}
