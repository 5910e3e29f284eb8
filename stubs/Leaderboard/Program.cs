// Stand-in for the game's leaderboard server, which cannot be had: a small HTTP server on a loopback
// port that answers the three form POSTs Identity sends (dd_verifyUser.php, dd_getHighScores.php,
// dd_newHigh.php) from what it is sent and keeps in memory.
// Start: dotnet run --project stubs/Leaderboard PORT
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;

public class LeaderboardServer
{
    class Player { public string Id, Key, Name; }

    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, Player> byEmail = new Dictionary<string, Player>(StringComparer.OrdinalIgnoreCase);
    readonly Dictionary<string, Player> byId = new Dictionary<string, Player>();
    /// <summary>Best score per player, per difficulty 1-3.</summary>
    readonly Dictionary<(string id, int diff), int> best = new Dictionary<(string, int), int>();
    public string Url { get; }

    public LeaderboardServer(int port)
    {
        Url = $"http://127.0.0.1:{port}/";
        listener.Prefixes.Add(Url);
    }

    public void Start()
    {
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync(); } catch { return; }
                Answer(ctx);
            }
        });
    }

    public void Stop() => listener.Close();

    void Answer(HttpListenerContext ctx)
    {
        string body;
        using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
        var form = HttpUtility.ParseQueryString(body);
        string reply;
        lock (best) reply = Handle(ctx.Request.Url.AbsolutePath.TrimStart('/'), form);
        var bytes = Encoding.UTF8.GetBytes(reply ?? string.Empty);
        ctx.Response.StatusCode = reply == null ? 404 : 200;
        ctx.Response.ContentType = "text/plain; charset=utf-8";
        if (reply != null) ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        ctx.Response.Close();
    }

    public string Handle(string page, System.Collections.Specialized.NameValueCollection form)
    {
        string id = form["ID"] ?? string.Empty;
        int.TryParse(form["diff"], out int diff);
        switch (page)
        {
            case "dd_verifyUser.php":
                if (!Regex.IsMatch(id, @"^[^@\s|]+@[^@\s|]+\.[^@\s|]+$")) return "Error: enter a valid e-mail address";
                if (!byEmail.TryGetValue(id, out var p))
                {
                    p = new Player { Id = (byEmail.Count + 1).ToString(), Key = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)), Name = id.Substring(0, id.IndexOf('@')) };
                    byEmail[id] = byId[p.Id] = p;
                }
                return $"{p.Id}|{p.Key}|{p.Name}";
            case "dd_getHighScores.php":
                return Scores(id, diff);
            case "dd_newHigh.php":
                if (!byId.TryGetValue(id, out var player) || player.Key != form["key"] || !int.TryParse(form["score"], out int score)) return "fail";
                if (!best.TryGetValue((id, diff), out int old) || score > old) best[(id, diff)] = score;
                return Scores(id, diff);
            default:
                return null;
        }
    }

    /// <summary>The ten best of a difficulty, with a known player's best and place (0 for none).</summary>
    string Scores(string id, int diff)
    {
        var ranked = best.Where(b => b.Key.diff == diff).OrderByDescending(b => b.Value).ThenBy(b => b.Key.id).ToList();
        var sb = new StringBuilder("<HIGHSCORES><SLOTS>");
        foreach (var (b, i) in ranked.Take(10).Select((b, i) => (b, i)))
            sb.Append($"<SLOT><RANK>{i + 1}</RANK><NAME>{WebUtility.HtmlEncode(byId[b.Key.id].Name)}</NAME><SCORE>{b.Value}</SCORE></SLOT>");
        sb.Append("</SLOTS>");
        int place = ranked.FindIndex(b => b.Key.id == id);
        if (place >= 0) sb.Append($"<TOPSCORE>{ranked[place].Value}</TOPSCORE><PLACE>{place + 1}</PLACE>");
        else if (byId.ContainsKey(id)) sb.Append("<TOPSCORE>0</TOPSCORE><PLACE>0</PLACE>");
        return sb.Append("</HIGHSCORES>").ToString();
    }

    public static void Main(string[] args)
    {
        var server = new LeaderboardServer(args.Length > 0 ? int.Parse(args[0]) : 8787);
        server.Start();
        Console.WriteLine("leaderboard stand-in listening on " + server.Url);
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }
}
