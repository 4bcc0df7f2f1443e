// Stand-in for the registered-mail server's file-storage endpoints (the real server can't be had
// here), on http://localhost:8080/:
//   GET  /filestorage/verify?emailAddress=A                       200 {"verify_token":...} for an allowed A, else 403
//   GET  /filestorage/getUploadToken?emailAddress=A&verifyToken=V 200 {"verify_token":<upload token>} once the
//        verification mail (subject VERIFY, To "A.<server>", header Verification-Token: V) is in the mail folder, else 404
//   POST /filestorage/upload?uploadToken=T&fileName=N             stores the body, 200 {"id":...}; unknown T gives 401
// Usage: Server.exe --mail OUTBOX --files DIR --allow ADDRESS...
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace Server
{
    public class FileStorageServer
    {
        private readonly string mailFolder;
        private readonly string fileFolder;
        private readonly List<string> allowed;
        private readonly Dictionary<string, string> verifyTokens = new Dictionary<string, string>();
        private readonly HashSet<string> uploadTokens = new HashSet<string>();
        private readonly HttpListener listener = new HttpListener();

        public FileStorageServer(string mailFolder, string fileFolder, IEnumerable<string> allowed)
        {
            this.mailFolder = mailFolder;
            this.fileFolder = fileFolder;
            this.allowed = allowed.ToList();
            listener.Prefixes.Add("http://localhost:8080/");
        }

        public static void Main(string[] args)
        {
            string mail = null, files = null;
            var allow = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--mail") mail = args[++i];
                else if (args[i] == "--files") files = args[++i];
                else if (args[i] == "--allow") while (i + 1 < args.Length && !args[i + 1].StartsWith("--")) allow.Add(args[++i]);
            }
            if (mail == null || files == null)
            {
                Console.Error.WriteLine("Usage: Server.exe --mail OUTBOX --files DIR --allow ADDRESS...");
                Environment.Exit(2);
            }
            new FileStorageServer(mail, files, allow).Start();
            Console.WriteLine("Listening on http://localhost:8080/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    try
                    {
                        Handle(listener.GetContext());
                    }
                    catch (HttpListenerException)
                    {
                    }
                    catch (ObjectDisposedException)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Handle(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            int status = 200;
            string body;
            lock (verifyTokens)
            {
                switch (context.Request.Url.AbsolutePath)
                {
                    case "/filestorage/verify":
                        body = Verify(query["emailAddress"], ref status);
                        break;
                    case "/filestorage/getUploadToken":
                        body = GetUploadToken(query["emailAddress"], query["verifyToken"], ref status);
                        break;
                    case "/filestorage/upload":
                        body = Upload(query["uploadToken"], query["fileName"], context.Request.InputStream, ref status);
                        break;
                    default:
                        status = 404;
                        body = "{\"message\":\"not found\"}";
                        break;
                }
            }
            Console.WriteLine(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " -> " + status);
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.KeepAlive = false;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static string NewToken()
        {
            return Guid.NewGuid().ToString("N");
        }

        private string Verify(string emailAddress, ref int status)
        {
            if (!allowed.Contains(emailAddress, StringComparer.OrdinalIgnoreCase))
            {
                status = 403;
                return "{\"message\":\"not allowed\"}";
            }
            var token = NewToken();
            verifyTokens[token] = emailAddress;
            return "{\"verify_token\":\"" + token + "\"}";
        }

        private string GetUploadToken(string emailAddress, string verifyToken, ref int status)
        {
            string issuedTo;
            if (verifyToken == null || !verifyTokens.TryGetValue(verifyToken, out issuedTo) || !string.Equals(issuedTo, emailAddress, StringComparison.OrdinalIgnoreCase)
                || !Directory.Exists(mailFolder) || !Directory.GetFiles(mailFolder, "*.eml").Any(f => IsVerificationMail(f, emailAddress, verifyToken)))
            {
                status = 404;
                return "{\"message\":\"no verification mail yet\"}";
            }
            verifyTokens.Remove(verifyToken);
            var token = NewToken();
            uploadTokens.Add(token);
            return "{\"verify_token\":\"" + token + "\"}";
        }

        /// <summary>Reads the mail's headers, unfolding continued lines, up to the first empty line.</summary>
        private static bool IsVerificationMail(string file, string emailAddress, string verifyToken)
        {
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string last = null;
            foreach (var line in File.ReadLines(file).TakeWhile(l => l.Length > 0))
            {
                if ((line[0] == ' ' || line[0] == '\t') && last != null)
                {
                    headers[last] += " " + line.Trim();
                }
                else if (line.IndexOf(':') > 0)
                {
                    last = line.Substring(0, line.IndexOf(':'));
                    headers[last] = line.Substring(line.IndexOf(':') + 1).Trim();
                }
            }
            string subject, to, token;
            return headers.TryGetValue("Subject", out subject) && subject == "VERIFY"
                && headers.TryGetValue("To", out to) && to.Trim('<', '>').StartsWith(emailAddress + ".", StringComparison.OrdinalIgnoreCase)
                && headers.TryGetValue("Verification-Token", out token) && token == verifyToken;
        }

        private string Upload(string uploadToken, string fileName, Stream content, ref int status)
        {
            if (uploadToken == null || !uploadTokens.Contains(uploadToken))
            {
                status = 401;
                return "{\"message\":\"unknown upload token\"}";
            }
            var id = NewToken();
            var folder = Path.Combine(fileFolder, id);
            Directory.CreateDirectory(folder);
            using (var file = File.Create(Path.Combine(folder, Path.GetFileName(fileName ?? "file"))))
            {
                content.CopyTo(file);
            }
            return "{\"id\":\"" + id + "\"}";
        }
    }
}
