/*
 * A command-line caller of the library. Main first takes the --host and --port options out of the
 * argument list. It then picks a job from the first remaining word and the exact number of words
 * left. Each job builds one data source, sends its StatusEvent messages to standard error through
 * Watch and its data events to standard output, then makes one call and prints what comes back. A
 * finished job returns 0, an unknown command or wrong word count prints Usage and returns 2, and
 * any exception, including a bad date or port, prints its message and returns 1.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using RiskLib;
using RiskLib.DataSource;

namespace RiskLib.Example
{
    /// <summary>
    /// Uses the library as a caller would: one command word a job, printing what comes back.
    /// </summary>
    public static class Program
    {
        private const string Usage = @"usage:
  yahoo CODE FROM TO                  daily prices (dates as yyyy-MM-dd)
  wsj                                 the NYSE closing list
  bloomberg-history SECURITY FROM TO  daily prices
  bloomberg-reference SECURITY        the product's default fundamental fields
  bloomberg-subscribe SECURITY        real-time prices for a few seconds
  sql CONNECTION STATEMENT            ExecuteScalar for a SELECT, else ExecuteNonQuery
The Bloomberg commands take --host HOST --port PORT, or BLOOMBERG_HOST and BLOOMBERG_PORT.";

        /// <summary>
        /// A caller's own SQL Server source.
        /// </summary>
        private class SqlDataSource : DBDataSource
        {
            public SqlDataSource(string connString) : base(connString) { }

            /// <summary>
            /// Each regex match the base class hands over becomes a product code built from the
            /// match's whole text, not from any group.
            /// </summary>
            protected override IProductCode GetProductCodeFromMatch(Match match)
            {
                return new SimpleProductCode(match.Value);
            }
        }

        public static int Main(string[] args)
        {
            List<string> words = new List<string>(args);
            string host = Option(words, "--host", "BLOOMBERG_HOST");
            string port = Option(words, "--port", "BLOOMBERG_PORT");
            try
            {
                // No arguments select "" and fall through to the usage text. The when clauses
                // count the words after the options are removed, so "sql CONN STMT --port 1" still
                // counts 3 words and runs the sql job.
                switch (words.Count > 0 ? words[0] : "")
                {
                    case "yahoo" when words.Count == 4:
                        YahooFinanceDataSource yahoo = new YahooFinanceDataSource();
                        Watch(yahoo);
                        yahoo.HistoricalDataEvent += (sender, e) => Console.WriteLine("HistoricalDataEvent: " + e.Data);
                        Print(yahoo.GetHistoricalData(words[1], new List<FieldNameEnum>(), Date(words[2]), Date(words[3])).Values);
                        return 0;
                    case "wsj" when words.Count == 1:
                        WSJNYSEStockDataSource wsj = new WSJNYSEStockDataSource();
                        Watch(wsj);
                        wsj.HistoricalDataEvent += (sender, e) => Console.WriteLine("HistoricalDataEvent: " + e.Data);
                        Print(wsj.GetDailyClosing(DateTime.Today).Values);
                        return 0;
                    case "bloomberg-history" when words.Count == 4:
                        BloombergDataSource history = Bloomberg(host, port);
                        history.HistoricalDataEvent += (sender, e) => Console.WriteLine("HistoricalDataEvent: " + e.Data);
                        Print(history.GetHistoricalData(new SimpleProduct(words[1]), Date(words[2]), Date(words[3])).Values);
                        return 0;
                    case "bloomberg-reference" when words.Count == 2:
                        BloombergDataSource reference = Bloomberg(host, port);
                        reference.FundamentalDataEvent += (sender, e) => Console.WriteLine("FundamentalDataEvent: " + e.Message);
                        foreach (KeyValuePair<FieldNameEnum, IFieldData> field in reference.GetFundamentalData(new SimpleProduct(words[1])))
                            Console.WriteLine(field.Key + "=" + field.Value);
                        return 0;
                    case "bloomberg-subscribe" when words.Count == 2:
                        BloombergDataSource realTime = Bloomberg(host, port);
                        realTime.RealTimeDataEvent += (sender, e) => Console.WriteLine("RealTimeDataEvent: " + e.productCode + " " + e.fieldName + "=" + e.value);
                        // A refused subscription becomes an exception, so the process exits with 1
                        // instead of waiting.
                        if (!realTime.Subscribe(new SimpleProductCode(words[1]), new List<FieldNameEnum> { FieldNameEnum.LastPrice }))
                            throw new Exception("The subscription was not accepted");
                        // Main waits three seconds so that price events raised in that time are
                        // printed before it returns 0.
                        Thread.Sleep(3000);
                        return 0;
                    case "sql" when words.Count == 3:
                        SqlDataSource sql = new SqlDataSource(words[1]);
                        Watch(sql);
                        sql.cmd = sql.GetCmd();
                        // Leading spaces and case are ignored, so "  select count(*) from t"
                        // prints one scalar; a statement not starting with SELECT prints the
                        // affected-row count instead.
                        if (words[2].TrimStart().StartsWith("SELECT", StringComparison.OrdinalIgnoreCase))
                            Console.WriteLine(sql.ExecuteScalar(words[2]));
                        else
                            Console.WriteLine(sql.ExecuteNonQuery(words[2]) + " rows affected");
                        return 0;
                    default:
                        Console.Error.WriteLine(Usage);
                        return 2;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }

        /// <summary>
        /// Takes "NAME VALUE" out of the words, else reads the environment variable.
        /// </summary>
        private static string Option(List<string> words, string name, string variable)
        {
            // Only the first occurrence is taken, and the name and its value are removed together,
            // so "--host h wsj" leaves just "wsj". A name in the last place has no value: it stays
            // in the list and the environment variable is read. For example, "wsj --host" keeps 2
            // words, misses the wsj case and shows the usage text.
            int at = words.IndexOf(name);
            if (at < 0 || at + 1 >= words.Count)
                return Environment.GetEnvironmentVariable(variable);
            string value = words[at + 1];
            words.RemoveRange(at, 2);
            return value;
        }

        private static BloombergDataSource Bloomberg(string host, string port)
        {
            // This check runs before any connection is made, so a missing setting fails with a
            // message naming both ways to give it. A port that is not a number makes int.Parse
            // throw, which Main reports with exit code 1.
            if (string.IsNullOrEmpty(host) || string.IsNullOrEmpty(port))
                throw new Exception("Name the Bloomberg service with --host and --port, or BLOOMBERG_HOST and BLOOMBERG_PORT");
            BloombergDataSource source = new BloombergDataSource(host, int.Parse(port));
            Watch(source);
            return source;
        }

        private static void Watch(AbstractDataSource source)
        {
            // Status messages go to standard error, which keeps standard output for the data
            // itself.
            source.StatusEvent += (sender, e) => Console.Error.WriteLine(e.Message);
        }

        private static DateTime Date(string text)
        {
            // Only the exact yyyy-MM-dd shape parses, whatever the machine's culture; a month or
            // day without its leading zero throws FormatException.
            return DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        private static void Print(IEnumerable<HistoricalData> records)
        {
            foreach (HistoricalData record in records)
                Console.WriteLine(record);
        }
    }
}
