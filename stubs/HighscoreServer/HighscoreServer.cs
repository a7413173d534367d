// Stand-in for the game's score server: the scripts behind NewScores', HSController's and
// HSController1's URL fields and HighscoresPL's highscore_url. A small HTTP program on 127.0.0.1
// that keeps names and scores in memory (lost when it stops) and answers what the code asks:
//   GET  /add?name=N&score=S&hash=H   adds a score signed with H, the hex MD5 of N, S and the
//                               secret key shared with the scripts; replies its id (403 if unsigned)
//   GET  /scores                the table, one "name|score" line each, best first
//   GET  /first                 the first place, "name WITH score" ("NOBODY" when empty)
//   GET  /rank?id=I             the rank of that id, 1 for the best
//   POST /highscores.pl         form fields playerName and score (and game): adds it, replies the table
// Run: dotnet run --project stubs/HighscoreServer -- PORT [KEY]   (KEY: the scripts' secretKey,
// mySecretKey unless given)
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;

public sealed class HighscoreServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly List<(int id, string name, int score)> entries = new List<(int, string, int)>();
    string secretKey;

    public static void Main(string[] args)
    {
        using (Start(int.Parse(args[0]), args.Length > 1 ? args[1] : "mySecretKey"))
        {
            Console.WriteLine("score server on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }

    /// <summary>Starts listening on 127.0.0.1 at the port, taking scores signed with the key; Dispose stops it.</summary>
    public static HighscoreServer Start(int port, string secretKey)
    {
        HighscoreServer server = new HighscoreServer { secretKey = secretKey };
        server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.listener.Start();
        new Thread(server.Serve) { IsBackground = true }.Start();
        return server;
    }

    public void Dispose() { listener.Close(); }

    void Serve()
    {
        while (listener.IsListening)
        {
            try { Reply(listener.GetContext()); }
            catch (Exception) { } // stopped, or the client went away
        }
    }

    void Reply(HttpListenerContext context)
    {
        int status = 200;
        string reply;
        lock (entries) reply = Answer(context.Request, ref status);
        byte[] body = Encoding.UTF8.GetBytes(reply);
        context.Response.StatusCode = status;
        context.Response.ContentType = "text/plain; charset=utf-8";
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
    }

    string Answer(HttpListenerRequest request, ref int status)
    {
        NameValueCollection query = request.QueryString;
        switch (request.Url.AbsolutePath)
        {
            case "/add":
                string hash = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(query["name"] + query["score"] + secretKey)));
                if (!hash.Equals(query["hash"], StringComparison.OrdinalIgnoreCase)) { status = 403; return "bad hash"; }
                return Add(query["name"], query["score"], ref status);
            case "/scores": return Table();
            case "/first":
                if (entries.Count == 0) return "NOBODY";
                (int id, string name, int score) best = Ranked()[0];
                return best.name + " WITH " + best.score;
            case "/rank":
                int rank = int.TryParse(query["id"], out int id) ? Ranked().FindIndex(e => e.id == id) + 1 : 0;
                if (rank == 0) { status = 404; return "no such id"; }
                return rank.ToString();
            case "/highscores.pl":
                if (request.HttpMethod != "POST") break;
                string form = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                NameValueCollection fields = HttpUtility.ParseQueryString(form);
                string added = Add(fields["playerName"], fields["score"], ref status);
                return status == 200 ? Table() : added;
        }
        status = 404;
        return "not found";
    }

    string Add(string name, string score, ref int status)
    {
        if (name == null || !int.TryParse(score, out int points)) { status = 400; return "name and score needed"; }
        int id = entries.Count + 1;
        entries.Add((id, name, points));
        return id.ToString();
    }

    List<(int id, string name, int score)> Ranked()
    {
        return entries.OrderByDescending(e => e.score).ThenBy(e => e.id).ToList();
    }

    string Table()
    {
        return string.Concat(Ranked().Select(e => e.name + "|" + e.score + "\n"));
    }
}
