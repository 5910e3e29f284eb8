/*
 * These tests run the leaderboard flows against a local LeaderboardServer. xUnit builds a new
 * instance for each test, so each test gets its own server on a free loopback port. Play.Server
 * hands that address to Boot through DUNK_SERVER. Dispose stops the server and clears Play.Server,
 * so later boots fall back to an unreachable address. The flows covered are: a login sending a
 * pending high score, a server error shown for a bad address, a cut-off XML reply, and a cached
 * board shown while offline.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class OnlineTests : System.IDisposable
{
    readonly LeaderboardServer server;

    public OnlineTests()
    {
        // Port 0 makes the OS pick a free port. The probe is stopped so the server can bind to
        // that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = new LeaderboardServer(port);
        server.Start();
        Play.Server = server.Url;
    }

    public void Dispose()
    {
        server.Stop();
        Play.Server = null;
    }

    /// <summary>The fifth ROOKIE level played through to the end-of-difficulty screen, as a guest.</summary>
    static void EndOfRookie()
    {
        // The debug picker jumps to level 4, the fifth and last ROOKIE level. Two NEXT presses
        // then pass the tally.
        Round.Shop(level: 4);
        Round.Go();
        Round.Win();
        Play.Frames(20);
        Play.Press("NEXT");
        Play.Press("NEXT");
    }

    static void Login(string email)
    {
        Play.Click(839, 218);                       // the name area opens the login panel
        Play.Click(725, 551);
        // The host's type command enters the address. Submit sends it, and two frames let the
        // reply be handled.
        Host.Command("type " + email);
        Play.Press("Submit");
        Play.Frames(2);
    }

    [Fact]
    public void LoginSendsThePendingHighScoreToTheLeaderboard()
    {
        EndOfRookie();
        Assert.True(Play.Shows("Guest") && Play.Shows("[GuestLoginMsg 0]"));
        // The round's score is kept so the leaderboard rows can be checked against it.
        int score = static_variables.sScore;
        Play.Click(839, 218);
        Assert.True(Play.Shows("[loginBkg]"));
        Play.Press("Submit");                       // nothing typed: nothing sent
        Play.Frames(2);
        // An empty submit leaves the login panel open.
        Assert.True(Identity.showLogin);
        Play.Click(895, 80);

        Login("ann@example.com");
        Assert.False(Identity.showLogin);
        // The drawn name is the part of the address before the @.
        Assert.True(Play.Shows("ann"));
        Play.Press("MAIN MENU");                    // the high score is pending; the menu sends it
        Play.Frames(3);
        // Sending the score clears its pending flag both in memory and in SaveData.xml.
        Assert.Equal(0, static_variables.HighScorePending[0]);
        Assert.Contains("<HscoreEPending>false</HscoreEPending>", File.ReadAllText(Path.Combine(Play.SaveDir, "SaveData.xml")));

        Play.Click(512, 486);                       // PLAY, then the ROOKIE leaderboard
        Play.Click(887, 353);
        // In the first frame, either the loading text or the score may be drawn, depending on how
        // fast the reply arrives.
        Assert.True(Play.Shows("Loading...") || Play.Shows(static_variables.prettyNumbers(score)));
        Play.Frames(2);
        Assert.True(Play.Shows("ann") && Play.Shows(static_variables.prettyNumbers(score)));
        // ann holds the only ROOKIE score, so her rank is 1.
        Assert.Equal(1, Identity.currentRank);
        Play.Click(895, 80);

        new System.Net.Http.HttpClient().GetAsync(server.Url + "favicon.ico").Wait(5000);   // another page: the server keeps serving
        Play.Click(887, 583);                       // ALL-STAR, where ann has no score
        Play.Frames(2);
        // With no score on this board, "None" and "No Score" are drawn and the rank drops to 0.
        Assert.True(Play.Shows("None") && Play.Shows("No Score"));
        Assert.Equal(0, Identity.currentRank);

        Play.Boot(keepSave: true);                  // a second start remembers the login
        Assert.Equal("ann", Identity.displayName);
        // A logout message sent to Main Camera clears the player ID and reopens the login panel.
        Host.Command("send Main Camera logout");
        Assert.Equal(string.Empty, Identity.playerID);
        Assert.True(Identity.showLogin);
    }

    [Fact]
    public void MalformedAddressShowsTheServersError()
    {
        EndOfRookie();
        Login("not-an-address");
        Assert.True(Identity.showLogin);
        // The server rejects the address. Its message is drawn with an "Error:" prefix, the panel
        // stays open and no ID is kept.
        Assert.Contains(Play.Drawn, e => e.Text.StartsWith("Error:"));
        Assert.Equal(string.Empty, Identity.playerID);
    }

    [Fact]
    public void CutOffReplyEndsTheLoading()
    {
        // The real server is stopped to free its address. This listener then answers every request
        // with an unclosed XML fragment. The loop swallows the HttpListenerException thrown when
        // Stop interrupts GetContext.
        var cutOff = new HttpListener();
        cutOff.Prefixes.Add(server.Url);
        server.Stop();
        cutOff.Start();
        System.Threading.Tasks.Task.Run(() =>
        {
            while (cutOff.IsListening)
                try { var c = cutOff.GetContext(); c.Response.OutputStream.Write(System.Text.Encoding.UTF8.GetBytes("<HIGHSCORES><SLOTS><SLOT>")); c.Response.Close(); }
                catch (HttpListenerException) { }
        });
        // Boot leaves lastHighScoreUpdate untouched, so it is zeroed here.
        Identity.lastHighScoreUpdate = 0;
        Play.Boot();
        Play.Click(512, 486);
        Play.Click(887, 353);                       // the ROOKIE board
        Play.Frames(2);
        cutOff.Stop();
        Assert.False(Play.Shows("Loading..."));
        // The unreadable reply ends the loading state and shows "No Score".
        Assert.True(Play.Shows("No Score"));
    }

    [Fact]
    public void OfflineLeaderboardShowsTheCachedList()
    {
        // The server is called directly. dd_verifyUser.php returns the ID and the key joined by
        // '|', which then sign the score of 7770.
        var bob = server.Handle("dd_verifyUser.php", new System.Collections.Specialized.NameValueCollection { ["ID"] = "bob@example.com" }).Split('|');
        server.Handle("dd_newHigh.php", new System.Collections.Specialized.NameValueCollection { ["ID"] = bob[0], ["key"] = bob[1], ["diff"] = "1", ["score"] = "7770" });
        Play.Boot();
        Play.Click(512, 486);
        Play.Click(887, 353);
        Play.Frames(2);                             // fetched once online, and cached
        server.Stop();
        // With the server stopped and the save folder kept, bob's row still shows from the earlier
        // fetch, alongside the offline notice.
        Play.Boot(keepSave: true);
        Play.Click(512, 486);
        Play.Click(887, 353);
        Play.Frames(2);
        Assert.True(Play.Shows("Leaderboard requires internet connection"));
        Assert.True(Play.Shows("bob") && Play.Shows("7,770"));
        Assert.False(Identity.netPresent);
        // Switching to the login panel also draws the offline notice.
        Identity.showHighscore = false;
        Identity.showLogin = true;
        Play.Frames(1);
        Assert.Contains(Play.Drawn, e => e.Text.EndsWith("requires internet connection"));
    }
}
