// Plain stand-in for the two web sites the text sources read: an HTTP proxy on 127.0.0.1 that
// renders Yahoo Finance history pages and the WSJ NYSE closing page from data files, so that the
// code's own URLs stay as they are. Any other host or path answers 404.
//   dotnet run --project stubs/WebSites -- PORT stubs/WebSites/data [ROWS_PER_PAGE]
// Data folder: yahoo/CODE.csv (Date,Open,High,Low,Close,Volume,AdjClose) and wsj/NYSE.csv
// (Date,Name,Code,Open,High,Low,Close,Volume); dates as yyyy-MM-dd. The closing page shows the
// newest date's rows. A request that accepts gzip gets its page gzipped, as the sites do.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using StandIns;

namespace WebSitesStandIn
{
    /// <summary>
    /// Serve reads one request line and its headers, notes whether gzip is accepted, and hands the
    /// absolute URL to Render, which picks the page by host and path or returns null for a 404.
    /// Query splits the query string into a map: pairs without '=' are dropped, and a repeated key
    /// keeps its last value. YahooPage filters one code's CSV rows to the date range, sorts them
    /// newest first, and shows rowsPerPage of them from offset y. It adds an HTML-escaped Next link
    /// carrying y plus rowsPerPage until the last row is shown. A request with a missing parameter
    /// or an unparsable number throws inside Serve, and LoopbackServer then closes that connection
    /// without an answer.
    /// </summary>
    public class WebSites : LoopbackServer
    {
        private static readonly CultureInfo En = CultureInfo.GetCultureInfo("en-US");
        private readonly string dataFolder;
        private readonly int rowsPerPage;

        public WebSites(string dataFolder, int port, int rowsPerPage) : base(port)
        {
            this.dataFolder = dataFolder;
            this.rowsPerPage = rowsPerPage;
        }

        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: WebSites PORT DATAFOLDER [ROWS_PER_PAGE]");
                Environment.Exit(2);
            }
            new WebSites(args[1], int.Parse(args[0]), args.Length > 2 ? int.Parse(args[2]) : 66).Run("Web sites stand-in (an HTTP proxy)");
        }

        /// <summary>
        /// Reads one proxied request ("GET http://host/path HTTP/1.1" and its headers) and answers
        /// it, closing the connection after.
        /// </summary>
        protected override void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string[] requestLine = reader.ReadLine().Split(' ');
                bool gzip = false;
                for (string header; !string.IsNullOrEmpty(header = reader.ReadLine());)
                    gzip |= header.StartsWith("Accept-Encoding:", StringComparison.OrdinalIgnoreCase) && header.Contains("gzip");
                string page = Uri.TryCreate(requestLine[1], UriKind.Absolute, out Uri url) ? Render(url) : null;
                string status = page == null ? "404 Not Found" : "200 OK";
                byte[] body = Encoding.UTF8.GetBytes(page ?? "<html><body>Not found</body></html>");
                if (gzip)
                {
                    MemoryStream compressed = new MemoryStream();
                    using (GZipStream zip = new GZipStream(compressed, CompressionMode.Compress))
                        zip.Write(body, 0, body.Length);
                    body = compressed.ToArray();
                }
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/html; charset=utf-8\r\n" + (gzip ? "Content-Encoding: gzip\r\n" : "") + "Content-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
            }
        }

        private string Render(Uri url)
        {
            if (url.Host == "finance.yahoo.com" && url.AbsolutePath == "/q/hp")
                return YahooPage(Query(url));
            if (url.Host == "online.wsj.com" && url.AbsolutePath == "/mdc/public/page/2_3024-NYSE.html")
                return WsjPage();
            return null;
        }

        private static Dictionary<string, string> Query(Uri url)
        {
            Dictionary<string, string> query = new Dictionary<string, string>();
            foreach (string pair in url.Query.TrimStart('?').Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    query[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
            return query;
        }

        /// <summary>
        /// Data rows of a CSV file with a header line; none when the file is missing.
        /// </summary>
        private List<string[]> Rows(string file)
        {
            List<string[]> rows = new List<string[]>();
            string path = Path.Combine(dataFolder, file);
            if (File.Exists(path))
                foreach (string line in File.ReadLines(path))
                    if (line.Trim().Length > 0 && !line.StartsWith("Date"))
                        rows.Add(line.Split(','));
            return rows;
        }

        private static DateTime Day(string text)
        {
            return DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        private static string Cell(string value)
        {
            return "<td class=\"yfnc_tabledata1\" align=\"right\">" + value + "</td>";
        }

        /// <summary>
        /// The code's rows between a/b/c and d/e/f (month, day, year), newest first, from offset
        /// y, at most rowsPerPage of them, with a Next link while rows remain.
        /// </summary>
        private string YahooPage(Dictionary<string, string> q)
        {
            DateTime start = new DateTime(int.Parse(q["c"]), int.Parse(q["a"]), int.Parse(q["b"]));
            DateTime end = new DateTime(int.Parse(q["f"]), int.Parse(q["d"]), int.Parse(q["e"]));
            int offset = q.ContainsKey("y") ? int.Parse(q["y"]) : 0;
            List<string[]> rows = new List<string[]>();
            if (q["s"].IndexOfAny(Path.GetInvalidFileNameChars()) < 0)
                rows = Rows(Path.Combine("yahoo", q["s"] + ".csv")).FindAll(r => Day(r[0]) >= start && Day(r[0]) <= end);
            rows.Sort((x, y) => Day(y[0]).CompareTo(Day(x[0])));

            StringBuilder page = new StringBuilder("<html><body><h1>Historical Prices: " + WebUtility.HtmlEncode(q["s"]) + "</h1>\n<table>\n");
            page.Append("<tr><th>Date</th><th>Open</th><th>High</th><th>Low</th><th>Close</th><th>Volume</th><th>Adj Close</th></tr>\n");
            for (int i = offset; i < rows.Count && i < offset + rowsPerPage; i++)
            {
                string[] r = rows[i];
                page.Append("<tr><td class=\"yfnc_tabledata1\" nowrap align=\"right\">" + Day(r[0]).ToString("d-MMM-yyyy", En) + "</td>");
                page.Append(Cell(r[1]) + Cell(r[2]) + Cell(r[3]) + Cell(r[4]));
                page.Append(Cell(long.Parse(r[5], CultureInfo.InvariantCulture).ToString("N0", En)) + Cell(r[6]) + "</tr>\n");
            }
            page.Append("</table>\n");
            if (offset + rowsPerPage < rows.Count)
            {
                string next = "/q/hp?s=" + Uri.EscapeDataString(q["s"]) + "&a=" + q["a"] + "&b=" + q["b"] + "&c=" + q["c"] + "&d=" + q["d"] + "&e=" + q["e"] + "&f=" + q["f"] + "&g=d&y=" + (offset + rowsPerPage);
                page.Append("<a rel=\"next\" href=\"" + next.Replace("&", "&amp;") + "\">Next</a>\n");
            }
            return page.Append("</body></html>\n").ToString();
        }

        /// <summary>
        /// The newest day's closing rows, under a "Friday, March 8, 2024" date line.
        /// </summary>
        private string WsjPage()
        {
            List<string[]> rows = Rows(Path.Combine("wsj", "NYSE.csv"));
            DateTime date = DateTime.MinValue;
            foreach (string[] r in rows)
                if (Day(r[0]) > date)
                    date = Day(r[0]);

            StringBuilder page = new StringBuilder("<html><body><div><span class=\"p12\">" + date.ToString("dddd, MMMM d, yyyy", En) + "</span></div><br>\n<table>\n");
            foreach (string[] r in rows)
            {
                if (Day(r[0]) != date)
                    continue;
                page.Append("<tr class=\"row\"><td class=\"name\"><a href=\"/quotes/" + r[2] + "\">" + WebUtility.HtmlEncode(r[1]) + "</a></td>");
                page.Append("<td class=\"code\"><span><b>" + r[2] + "</b></span></td>");
                foreach (string price in new[] { r[3], r[4], r[5], r[6] })
                    page.Append("<td class=\"num\"><span>" + price + "</span></td>");
                double change = double.Parse(r[6], CultureInfo.InvariantCulture) - double.Parse(r[3], CultureInfo.InvariantCulture);
                page.Append("<td class=\"num\"><span>" + change.ToString("+0.00;-0.00", En) + "</span></td>");
                page.Append("<td class=\"num\"><span>" + (change / double.Parse(r[3], CultureInfo.InvariantCulture) * 100).ToString("0.00", En) + "</span></td>");
                page.Append("<td class=\"num\"><span>" + r[5] + "</span></td>");
                page.Append("<td class=\"vol\"><span>" + long.Parse(r[7], CultureInfo.InvariantCulture).ToString("N0", En) + "</span></td></tr>\n");
            }
            return page.Append("</table></body></html>\n").ToString();
        }
    }
}
