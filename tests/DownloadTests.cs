/*
 * Tests that drive a client World against a GameServerHost and find out which bundles were fetched
 * by reading the server's log lines. Start runs the client up to a connected Lobby and can record
 * the splash texts on the way. DownloadTaiXiu clicks the tile and samples its slider until the
 * bundle is on the device. Both starts in a test share one prefs folder, and that folder is what
 * carries the stored bundle hash from one start to the next. The server's log callback and the
 * test both touch the same list, so every access to it takes a lock on the list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Assets.Scripts.Core.Network;
using GameServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>
    /// Game download: the lobby bundle at start and a game tile's bundle, kept by hash across
    /// starts, against the server stand-in's manifest and bundles.
    /// </summary>
    public class DownloadTests
    {
        /// <summary>A start of the client with that prefs folder, up to the connected Lobby.</summary>
        static World Start(GameServerHost server, string prefs, List<string> splashTexts = null)
        {
            var world = new World(server, prefs);
            // Until polls this predicate, and the splash texts are recorded inside it so each text
            // is caught as it appears; a text is added only when it is non-empty and differs from
            // the last one kept, so the frames "0%", "0%", "5%" record "0%" once and then "5%".
            world.Until(() =>
            {
                var splash = Object.FindObjectOfType<SplashView>();
                if (splashTexts != null && splash != null && splash.textProgress.text != "" && (splashTexts.Count == 0 || splashTexts.Last() != splash.textProgress.text))
                    splashTexts.Add(splash.textProgress.text);
                // Both conditions are needed, because the Lobby scene can be active before the
                // socket reports CONNECTED.
                return SceneManager.GetActiveScene().name == "Lobby" && NetworkProcessor.NetWorkState == NetWorkState.CONNECTED;
            }, "the lobby");
            // Lets 0.3 more seconds of the client pass after the lobby is reached, before the test
            // starts acting on it.
            world.Run(0.3);
            return world;
        }

        static void LogIn(World world, string name)
        {
            // The account is created only when it is missing, so a later start with the same name
            // can log in again; the server state is read and changed under Server.Sync.
            lock (world.Server.Sync) if (world.Server.State.FindUser(name) == null) world.NewUser(name, "secret1", name);
            world.LogIn(name);
        }

        /// <summary>Clicks the Tai Xiu tile until its bundle is on the device; returns the tile's progress values.</summary>
        static List<float> DownloadTaiXiu(World world)
        {
            var tile = LobbyMainView.Instance.GameTXM;
            // Before the click the tile must not be available; the click then has to start a
            // download and show the slider straight away.
            Assert.False(tile.IsAvailable);
            world.Click("LobbyMainView.OnBtnTaiXiuClicked");
            Assert.True(tile.IsDownloading);
            Assert.True(tile.sliderDownload.gameObject.activeSelf);
            var progress = new List<float>();
            world.Until(() =>
            {
                // Only changed slider values are kept, so the samples 0, 0, 0.4, 1 give [0, 0.4,
                // 1].
                if (progress.Count == 0 || progress.Last() != tile.sliderDownload.value) progress.Add(tile.sliderDownload.value);
                return tile.IsAvailable;
            }, "the Tai Xiu bundle");
            return progress;
        }

        static List<string> Downloads(List<string> log)
        {
            // Manifest requests are left out so that only bundle bodies count; a line such as
            // "[http] GET /bundles/taixiu ..." splits on spaces into the path at index 2.
            lock (log) return log.Where(l => l.StartsWith("[http] GET /bundles/") && !l.Contains("/manifest")).Select(l => l.Split(' ')[2]).ToList();
        }

        static GameServerHost Server(List<string> log)
        {
            var server = World.StartServer();
            // The server may call Log from its own threads, hence the lock on the shared list.
            server.Log = line => { lock (log) log.Add(line); };
            return server;
        }

        [Fact]
        public void FirstStartDownloadsTheLobbyAndATileThenOpensItAndASecondStartDownloadsNothing()
        {
            var log = new List<string>();
            var server = Server(log);
            string prefs = World.NewPrefs();
            var splash = new List<string>();
            // A start ends as the process would: the next start resets the engine; the last disposes.
            var first = Start(server, prefs, splash);
            {
                var world = first;
                // The splash counts up while the lobby bundle downloads (one text a frame), then loads the scene.
                Assert.Equal("Vui lòng đợi trong giây lát... <color=yellow>0%</color>", splash.First());
                // Takes the number between the first '>' and the '%', so
                // "...<color=yellow>42%</color>" gives 42.
                var percents = splash.Select(t => int.Parse(t.Split('>')[1].Split('%')[0])).ToList();
                // The list matches its sorted, de-duplicated form only if the percentages rise
                // strictly, with no repeats and no steps back.
                Assert.Equal(percents.OrderBy(p => p).Distinct(), percents);
                // During start only the lobby bundle is fetched; a game bundle waits for its tile
                // to be clicked.
                Assert.Equal(new[] { "/bundles/scene_lobby" }, Downloads(log));

                LogIn(world, "taixiu01");
                var progress = DownloadTaiXiu(world);
                Assert.Equal(1f, progress.Last());
                // The stored value is the server's hash for the bundle; the next test changes that
                // hash to "2" and expects the stored value to follow.
                Assert.Equal("1", PlayerPrefs.GetString("TaiXiu0Downloaded"));
                Assert.Contains("/bundles/taixiu", Downloads(log));

                // The tile is now available, so a second click opens the game instead of
                // downloading.
                world.Click("LobbyMainView.OnBtnTaiXiuClicked");
                world.Until(() => Object.FindObjectOfType<MiniTaiXiuMainView>() != null, "the Tai Xiu game open");
            }

            // Clearing the log makes the second start's assertion see only its own requests.
            lock (log) log.Clear();
            using (var world = Start(server, prefs))
            {
                // With the same prefs folder the stored hash matches the server's, so the tile is
                // available and nothing is fetched.
                Assert.True(LobbyMainView.Instance.GameTXM.IsAvailable);
                Assert.Empty(Downloads(log));
            }
        }

        [Fact]
        public void AChangedHashOnTheServerMakesTheTileDownloadAgain()
        {
            var log = new List<string>();
            var server = Server(log);
            string prefs = World.NewPrefs();
            {
                var world = Start(server, prefs);
                LogIn(world, "taixiu02");
                DownloadTaiXiu(world);
            }

            using (var http = new HttpClient())
                http.PutAsync("http://127.0.0.1:" + server.HttpPort + "/bundles/taixiu", new StringContent("2")).Result.EnsureSuccessStatusCode();
            lock (log) log.Clear();
            using (var world = Start(server, prefs))
            {
                // The start itself still fetches nothing, since the lobby bundle is unchanged; the
                // tile shows its download marker instead.
                Assert.Empty(Downloads(log));
                Assert.True(LobbyMainView.Instance.GameTXM.objDownload.activeSelf);
                LogIn(world, "taixiu02");
                DownloadTaiXiu(world);
                // After the hash change, exactly one bundle fetch takes place, and it is the
                // tile's.
                Assert.Equal(new[] { "/bundles/taixiu" }, Downloads(log));
                Assert.Equal("2", PlayerPrefs.GetString("TaiXiu0Downloaded"));
            }
        }
    }
}
