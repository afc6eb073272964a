// Stand-in for the game's score server (http://scores.example/): answers, on 127.0.0.1, the
// requests that reach it through http_proxy. GetData.php (stage) gives "usernum,best,avg" of the
// stage, "0,0,0" when it has none; SaveData.php (stage, usernum, best, avg) stores them. Rows are
// kept in memory. `dotnet ScoreServer.dll [port]` prints the port it listens on.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public static class ScoreServer
{
    static readonly ConcurrentDictionary<string, string> rows = new ConcurrentDictionary<string, string>();

    public static void Main(string[] args)
    {
        Console.WriteLine(Start(args.Length > 0 ? int.Parse(args[0]) : 0));
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Listens on 127.0.0.1 (port 0: any free one) and returns the port.</summary>
    public static int Start(int port)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(client));
            }
        });
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            StreamReader reader = new StreamReader(stream, Encoding.ASCII);
            string[] request = (reader.ReadLine() ?? "").Split(' ');
            int length = 0;
            for (string header = reader.ReadLine(); !string.IsNullOrEmpty(header); header = reader.ReadLine())
                if (header.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                    length = int.Parse(header.Substring(15).Trim());
            char[] body = new char[length];
            for (int read = 0; read < length;) read += reader.Read(body, read, length - read);
            string page = request.Length > 1 ? request[1].Split('?')[0].Split('/').Last() : "";
            string answer = Answer(page, Form(new string(body)));
            byte[] content = Encoding.UTF8.GetBytes(answer ?? "not found");
            string head = (answer == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK")
                + "\r\nContent-Type: text/plain\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(content);
        }
    }

    static string Answer(string page, Dictionary<string, string> form)
    {
        string stage = form.GetValueOrDefault("stage", "");
        if (page == "GetData.php") return rows.GetValueOrDefault(stage, "0,0,0");
        if (page != "SaveData.php") return null;
        rows[stage] = form.GetValueOrDefault("usernum", "0") + "," + form.GetValueOrDefault("best", "0") + "," + form.GetValueOrDefault("avg", "0");
        return "saved";
    }

    static Dictionary<string, string> Form(string body) =>
        body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
            .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "");
}
