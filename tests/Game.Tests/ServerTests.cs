// What goes through the game's server (time and boxes, records, profile upload, the boot scene), run
// against the server's stand-in (stubs/GameServer) started as a process on a free loopback port, and
// what it shows when the server is down or answers wrong.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Host.Scenes;
using Xunit;
using static StartTests;

public class ServerTests : GameTest
{
    /// <summary>
    /// The URL is an environment variable of the whole test process, so it is cleared here;
    /// otherwise the next test's boot would still find it.
    /// </summary>
    public override void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
        base.Dispose();
    }

    #region Server time and boxes
    [Fact]
    public void ServerTimeConnectsAndAnOpenedBoxCountsDown()
    {
        using (GameServer.Start())
        {
            Boot();
            Player.Run(1f);
            Assert.True(AppTimer.IsConnectedToServer);
            // The server's time has to agree with the local clock to within 5 seconds.
            Assert.InRange(AppTimer.AppTime, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 5, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 5);

            Do("click TasksTab");
            Assert.Contains("30:00", Do("click Box_Wooden/speedUp_btn"));
            // The countdown moves with the played time.
            Assert.Contains("29:57", Do("wait 2.5"));
        }
    }

    [Fact]
    public void WithTheServerDownBoxesAndRecordsSayOffline()
    {
        // The probed port is released and nothing listens on it, so every request to this URL is
        // refused, as when the server is down.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + FreePort() + "/");
        Boot();
        User.UserName = "Bob";
        Do("click TasksTab");
        Do("click Box_Wooden/speedUp_btn");
        ShopTasksTests.Reveal();

        Assert.Contains("offline", Do("wait 3"));
        // A second click on the box now explains why it cannot open.
        Assert.Contains(Localization.Get("phrase_checkInternet"), Do("click Box_Wooden/speedUp_btn"));
        Assert.False(AppTimer.IsConnectedToServer);

        Do("click GamesTab");
        Assert.Contains(Localization.Get("dlg_records_error"), Do("click Quadris/Records"));

        // The server back: the timer asks again (after 5 s, 10 s, 20 s...) and the box counts.
        using (GameServer.Start())
        {
            Do("click DlgRecords/Close");
            // Twenty seconds cover the retries after 5, 10 and 20 seconds.
            Player.Run(20f);
            Assert.True(AppTimer.IsConnectedToServer);
            Assert.DoesNotContain("offline", Do("click TasksTab"));
        }
    }

    [Fact]
    public void AServerTimeWithAWrongHashIsRefused()
    {
        // A server of our own answering the time with a hash made without the salt.
        int port = FreePort();
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        int asked = 0;
        // The thread answers each request until the listener closes; the blocked GetContext then
        // throws one of the caught exceptions, which ends the thread.
        var answering = new Thread(() =>
        {
            try
            {
                while (true)
                {
                    var context = listener.GetContext();
                    // Interlocked is used because the test thread reads the count while this
                    // thread writes it.
                    Interlocked.Increment(ref asked);
                    // The body has the current time and a 40-character hash of zeros, joined by a
                    // colon as the timer expects.
                    byte[] body = Encoding.UTF8.GetBytes(DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ":" + new string('0', 40));
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
            {
            }
        });
        answering.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/");
        try
        {
            Assert.Equal(0, AppTimer.AppTime); // the first read starts the timer; it asks at once, then 5 s later
            Player.Run(6f);
            // In six seconds the timer asks twice, once at start and once 5 seconds later, and
            // refuses both answers.
            Assert.Equal(2, asked);
            Assert.False(AppTimer.IsConnectedToServer);
        }
        finally
        {
            // Closing the listener unblocks GetContext, so the Join can return.
            listener.Close();
            answering.Join();
        }
    }
    #endregion

    #region Records
    [Fact]
    public void RecordsShowTheRankingWithTheOwnRowMarkedAfterTheNameIsGiven()
    {
        using (var server = GameServer.Start())
        {
            // Two rival records are added through the server's own query before the game boots.
            server.Get("record&game=1&score=300&userid=u1&name=Ann&level=4");
            server.Get("record&game=1&score=100&userid=u2&name=Cid&level=2");
            Boot();
            // The player's own score of 200 falls between the two rivals' scores.
            new Record(1).RecordValue = 200;

            // With no name given yet, Records asks for one first.
            Assert.Contains("DlgInputName", Do("click Quadris/Records"));
            Do("type NameInput Bob");
            string screen = Do("click DlgInputName/Ok");

            Assert.Contains("DlgRecords", screen);
            // The rows are ranked by score from the top: Ann 300, Bob 200, Cid 100.
            Assert.True(screen.IndexOf("Ann") < screen.IndexOf("Bob") && screen.IndexOf("Bob") < screen.IndexOf("Cid"));
            // Build.Get reads private fields by name, giving the records dialog's row pool and
            // then each row's name text.
            var pool = Build.Get<SliderPoolController>(UnityEngine.Object.FindObjectOfType<DlgRecords>(), "m_sliderPoolContoller");
            var names = Build.Get<System.Collections.Generic.List<SliderElemet>>(pool, "m_contentChilds")
                .Select(row => Build.Get<Text>(row, "m_userName")).ToList();
            Assert.Equal(Color.yellow, names.Single(t => t.text == "Bob").color);
            Assert.Equal(Color.white, names.Single(t => t.text == "Ann").color);
            // Once submitted, the record no longer counts as new.
            Assert.False(new Record(1).IsNewRecord);
        }
    }
    #endregion

    #region Profile upload
    [Fact]
    public void TheProfileIsUploadedOnPauseAndAfterTenEvents()
    {
        using (var server = GameServer.Start())
        {
            Boot();
            // A gold change queues a profile event, so the pause that follows has something to
            // upload.
            User.Instance.ChangeGold(1);
            Do("pause");
            Do("resume");
            Assert.Equal(1, server.Count("profile of " + User.ID));

            for (int i = 0; i < 5; i++)
            {
                User.Instance.ChangeGold(1);
            }
            Player.Run(0.5f);
            // More changes queue enough events to start an upload without a pause; the check is
            // "at least" two because the count does not have to match exactly.
            Assert.True(server.Count("profile of " + User.ID) >= 2);
        }
    }

    [Fact]
    public void AFailedUploadKeepsItsEventsAndAPauseDuringAnUploadSendsNothingTwice()
    {
        // The server is down at first, so this upload fails.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + FreePort() + "/");
        Boot();
        User.Instance.ChangeGold(1);
        Do("pause");
        Do("resume");
        // The failed upload leaves its events queued rather than dropping them.
        Assert.NotEmpty(ProfileEventsMonitor.Events);

        using (var server = GameServer.Start())
        {
            Host.Program.Execute("pause");
            Host.Program.Execute("resume");
            // This second pause arrives while the first upload is still unanswered, so the same
            // events must not be sent again.
            Host.Program.Execute("pause");   // before the first upload is answered
            Player.Run(1f);

            Assert.Equal(1, server.Count("profile of " + User.ID));
            // The one upload that succeeded sent the queued events and emptied the queue.
            Assert.Empty(ProfileEventsMonitor.Events);
            Assert.DoesNotContain("Exception", m_log.ToString());
        }
    }

    [Fact]
    public void SettingsUploadAndDeleteTheProfileOnTheServer()
    {
        using (var server = GameServer.Start())
        {
            Boot();
            Do("click Settings");

            Do("press DlgSettings.UpdateProfile");
            Do("press DlgSettings.DeleteProfileFromServer");
            Do("press DlgSettings.DeleteProfileFromServer");

            Assert.Equal(1, server.Count("profile of " + User.ID));
            // The first delete reports one profile removed, and the second reports none left.
            Assert.Equal(1, server.Count("deleteprofile -> 200 1"));
            Assert.Equal(1, server.Count("deleteprofile -> 200 0"));
        }
    }
    #endregion

    #region Boot scene: update prompt, bad profile, balance
    [Fact]
    public void ANewerAppVersionOpensTheUpdateDialogWhoseButtonOpensTheStore()
    {
        using (GameServer.Start("--app-version", "1.1"))
        {
            // The update dialog keeps the game in the balance-download scene.
            string screen = Boot();
            Assert.Equal("DownloadBalance", SceneManager.GetActiveScene().name);
            Assert.Contains(Localization.Get("dlg_updateGame_title"), screen);

            Do("click Update");
            Assert.Contains("[Application.OpenURL] market://details?id=", m_log.ToString());
            // Update only opens the store page, and the scene stays where it was.
            Assert.Equal("DownloadBalance", SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void AFlaggedProfileIsClearedWipedAndTheGameStartsAgain()
    {
        // The device id file in the data folder gives the player the id that the server was told
        // to flag.
        File.WriteAllText(Path.Combine(DataDir, "device-id.txt"), "flagged-player");
        // A saved name that the wipe has to remove.
        Data.SetString("Ann", User.UserNameKey);
        using (GameServer.Start("--bad-profile", "flagged-player"))
        {
            Assert.Contains(Localization.Get("dlg_badProfile_title"), Boot());
        }
        // Leaving the using block killed the server, and this URL points at a port with nothing
        // listening on it.
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + FreePort() + "/");
        Do("click Ok");   // the server down: nothing is cleared, and OK may be pressed again
        Player.Run(2f);
        Assert.Contains(Localization.Get("dlg_badProfile_title"), Do("show"));

        using (var server = GameServer.Start("--bad-profile", "flagged-player"))
        {
            Do("click Ok");
            Player.Run(2f);

            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal("", User.UserName);
            Assert.Equal(1, server.Count("clearprofile -> 200"));
        }
    }

    [Fact]
    public void TheServersBalanceIsTakenWhenNotOlderAndReloadedFromSettings()
    {
        string file = Path.Combine(DataDir, "server-balance.json");
        string local = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "BalanceLocalCopy.json"));
        // Version 0.5 is older than the local copy, so its start gold of 7 must not be taken.
        File.WriteAllText(file, Balanced(local, "0.5", 7));
        using (GameServer.Start("--balance", file))
        {
            Boot();
            // 500 is the local copy's start gold, kept because the server's balance is older.
            Assert.Equal(500, Balance.Instance.StartStats.startGold);

            // Version 1.5 is newer, so the reload takes its start gold of 9.
            File.WriteAllText(file, Balanced(local, "1.5", 9));
            Do("click Settings");
            Do("press DlgSettings.UpdateJson");
            Player.Run(2f);

            Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
            Assert.Equal(9, Balance.Instance.StartStats.startGold);
            Assert.Equal(Enum.GetValues(typeof(GameName)).Length, User.Instance.UserRecords.Count);   // read again, not added again
        }
    }

    /// <summary>The balance with another version and start gold.</summary>
    static string Balanced(string json, string version, int startGold)
    {
        // The JSON is parsed into LitJson data, edited and then written back as text.
        var data = LitJson.JsonMapper.ToObject(json);
        data["Version"] = version;
        data["UserStartStats"]["startGold"] = startGold;
        return data.ToJson();
    }
    #endregion

    static int FreePort()
    {
        // Port 0 lets the system choose a free port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        // The probe is stopped so that another process can bind the port; nothing holds the port
        // until then.
        probe.Stop();
        return port;
    }

    /// <summary>The server stand-in's built program run on a free port, the game pointed at it;
    /// its standard output (one line a request) is kept.</summary>
    internal sealed class GameServer : IDisposable
    {
        readonly Process m_process;
        readonly StringBuilder m_output = new StringBuilder();
        string m_url;

        GameServer(Process process)
        {
            m_process = process;
        }

        public static GameServer Start(params string[] options)
        {
            int port = FreePort();
            // The server is run with dotnet from the built dll, with standard output redirected
            // for Count.
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "GameServer.dll"));
            start.ArgumentList.Add(port.ToString());
            options.ToList().ForEach(start.ArgumentList.Add);

            var server = new GameServer(Process.Start(start)) { m_url = "http://127.0.0.1:" + port + "/" };
            // Output lines arrive on another thread, so every use of the buffer takes the same
            // lock.
            server.m_process.OutputDataReceived += (o, e) => { lock (server.m_output) server.m_output.AppendLine(e.Data); };
            server.m_process.BeginOutputReadLine();
            // Start waits up to 100 × 50 ms, 5 seconds, for the "listening" line, and returns even
            // if that line never comes.
            for (int i = 0; i < 100 && server.Count("listening") == 0; i++)
            {
                Thread.Sleep(50);
            }
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.m_url);
            return server;
        }

        /// <summary>How many lines of the server's log contain the text.</summary>
        public int Count(string text)
        {
            lock (m_output)
            {
                // Each line of the captured output is checked for the text, and the matches are
                // counted.
                return m_output.ToString().Split('\n').Count(line => line.Contains(text));
            }
        }

        public string Get(string query)
        {
            using (var http = new HttpClient())
            {
                // The call blocks on the result, so the request completes before Get returns.
                return http.GetStringAsync(m_url + "index.php?" + query).Result;
            }
        }

        public void Dispose()
        {
            // The URL is cleared first, so the game stops aiming at this port.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            m_process.Kill();
            // Waiting for the process to exit makes sure it is gone before the next test starts
            // its own server.
            m_process.WaitForExit();
        }
    }
}
