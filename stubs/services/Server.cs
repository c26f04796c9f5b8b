// Stand-in for the app's four web services (test update, PDF service, ranking, video solutions):
// one HTTP server on a loopback port, doing the real work on data files beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace Services
{
    public class Server
    {
        readonly HttpListener listener = new HttpListener();
        readonly string dataDir = Path.Combine(AppContext.BaseDirectory, "data");
        readonly string pdfDir = Directory.CreateTempSubdirectory("optikus-pdf").FullName;
        readonly Dictionary<string, Dictionary<string, double>> scores = new Dictionary<string, Dictionary<string, double>>();
        public string Url { get; private set; }

        public static void Main(string[] args)
        {
            Server server = new Server();
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 5080);
            Console.WriteLine("services listening on " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Listens on 127.0.0.1 (port 0 takes a free one) and answers on its own thread.</summary>
        public void Start(int port = 0)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        public void Stop() { listener.Close(); }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(context); }
                catch (Exception e) { Reply(context, 500, "text/plain", e.Message); }
            }
        }

        void Answer(HttpListenerContext c)
        {
            string path = c.Request.Url.AbsolutePath;
            string body = new StreamReader(c.Request.InputStream, Encoding.UTF8).ReadToEnd();
            switch (path)
            {
                case "/guncelle/testler.php":
                    Reply(c, 200, "application/json", File.ReadAllText(Path.Combine(dataDir, "testler.json")));
                    return;
                case "/sinav/pdf.php":
                    Reply(c, 200, "text/plain", Link(c, Pdf.ClassList(JsonNode.Parse(body)["myList"].AsArray())));
                    return;
                case "/sinav/pdfOgr.php":
                    Reply(c, 200, "text/plain", Link(c, Pdf.Student(JsonNode.Parse(body))));
                    return;
                case "/matematus/ranker.php":
                    Reply(c, 200, "text/plain", Rank(c.Request.QueryString["sid"], c.Request.QueryString["uid"], c.Request.QueryString["score"]));
                    return;
                case "/mobile_solved/mobile_watch.php":
                    Reply(c, 200, "application/json", Videos(c.Request.QueryString["qr"]));
                    return;
            }
            string file = Path.Combine(pdfDir, Path.GetFileName(path));
            if (path.StartsWith("/pdf/") && File.Exists(file))
            {
                Reply(c, 200, "application/pdf", File.ReadAllBytes(file));
                return;
            }
            Reply(c, 404, "text/plain", "not found");
        }

        string Link(HttpListenerContext c, byte[] pdf)
        {
            string name = Guid.NewGuid().ToString("N") + ".pdf";
            File.WriteAllBytes(Path.Combine(pdfDir, name), pdf);
            return "http://" + c.Request.Url.Authority + "/pdf/" + name;
        }

        /// <summary>Keeps each device's latest score of the exam; answers rank/total.</summary>
        string Rank(string exam, string uid, string score)
        {
            double value = double.Parse(score, System.Globalization.CultureInfo.InvariantCulture);
            lock (scores)
            {
                if (!scores.ContainsKey(exam)) scores[exam] = new Dictionary<string, double>();
                scores[exam][uid] = value;
                return (1 + scores[exam].Values.Count(v => v > value)) + "/" + scores[exam].Count;
            }
        }

        string Videos(string code)
        {
            JsonNode all = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "videolar.json")));
            JsonNode found = code == null ? null : all[code];
            if (found == null) return new JsonObject { ["status"] = false, ["error"] = "Bu koda ait video çözüm bulunamadı." }.ToJsonString();
            JsonObject answer = found.DeepClone().AsObject();
            answer["status"] = true;
            return answer.ToJsonString();
        }

        static void Reply(HttpListenerContext c, int status, string type, string text)
        {
            Reply(c, status, type + "; charset=utf-8", Encoding.UTF8.GetBytes(text));
        }

        static void Reply(HttpListenerContext c, int status, string type, byte[] body)
        {
            c.Response.StatusCode = status;
            c.Response.ContentType = type;
            c.Response.OutputStream.Write(body, 0, body.Length);
            c.Response.Close();
        }
    }
}
