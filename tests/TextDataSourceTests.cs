using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using RiskLib;
using RiskLib.DataSource;
using WebSitesStandIn;
using Xunit;

namespace RiskLib.Tests
{
    /// <summary>
    /// The sources fetch through WebRequest.DefaultWebProxy, which points at the stand-in web
    /// sites; one class, so no other test changes the proxy meanwhile.
    /// </summary>
    public class TextDataSourceTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own temporary folder, so fixture files never collide.
        /// </summary>
        private readonly string dataFolder = Directory.CreateTempSubdirectory().FullName;
        private readonly WebSites sites;
        /// <summary>
        /// Captured before the constructor replaces it, so Dispose can put back whatever proxy was
        /// set.
        /// </summary>
        private readonly IWebProxy savedProxy = WebRequest.DefaultWebProxy;

        public TextDataSourceTests()
        {
            Directory.CreateDirectory(Path.Combine(dataFolder, "yahoo"));
            Directory.CreateDirectory(Path.Combine(dataFolder, "wsj"));
            // Row 2024-03-07 has volume 1234567, and the culture test reads it: under de-DE the
            // '.' is a group separator, so a culture-dependent parse would read "13.5" as 135.
            File.WriteAllLines(Path.Combine(dataFolder, "yahoo", "IBM.csv"), new[] {
                "Date,Open,High,Low,Close,Volume,AdjClose",
                "2024-03-01,10,11,9,10.5,1000,10.4",
                "2024-03-04,10.5,12,10,11.5,2000,11.4",
                "2024-03-05,11.5,13,11,12.5,3000,12.4",
                "2024-03-06,12.5,14,12,13.5,4000,13.4",
                "2024-03-07,13.5,15,13,14.5,1234567,14.4",
                "2024-03-08,14.5,16,14,15.5,6000,15.4" });
            // The rows are out of order on purpose: BBB comes before AAA, and an older 03-07 row
            // precedes them. The WSJ test expects only the 03-08 rows, ordered AAA then BBB.
            File.WriteAllLines(Path.Combine(dataFolder, "wsj", "NYSE.csv"), new[] {
                "Date,Name,Code,Open,High,Low,Close,Volume",
                "2024-03-07,Old Row,OLD,1,1,1,1,1",
                "2024-03-08,Beta Corp,BBB,20.5,21,19.75,20.25,1500000",
                "2024-03-08,Alpha Inc,AAA,10,11,9.5,10.75,2500" });
            // Started before the proxy is set, because the proxy address needs sites.Port.
            sites = new WebSites(dataFolder, 0, 2);
            sites.Start();
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + sites.Port);
        }

        public void Dispose()
        {
            // The proxy is restored first, then the sites are stopped before the folder they read
            // from is deleted.
            WebRequest.DefaultWebProxy = savedProxy;
            sites.Stop();
            Directory.Delete(dataFolder, true);
        }

        [Fact]
        public void YahooHistoryFollowsNextLinks()
        {
            YahooFinanceDataSource source = new YahooFinanceDataSource();
            List<HistoricalDataEventArgs> events = new List<HistoricalDataEventArgs>();
            source.HistoricalDataEvent += (sender, e) => events.Add(e);

            // The range 03-04 to 03-08 holds five of the six rows, and 03-01 falls outside it.
            // That gives a count of 5, one event per row, and 03-04 as the earliest key.
            HistoricalDataList list = source.GetHistoricalData(new SimpleProduct("IBM"), new DateTime(2024, 3, 4), new DateTime(2024, 3, 8));

            Assert.Equal(5, list.Count);
            Assert.Equal(5, events.Count);
            Assert.Equal(new DateTime(2024, 3, 4), list.Keys.Min());
            Assert.Equal("IBM", list.ProductCode.ProductCode);
            HistoricalData day = list[new DateTime(2024, 3, 7)];
            Assert.Equal("IBM", day.ProductCode.ProductCode);
            Assert.Equal(new[] { 13.5, 15, 13, 14.5, 1234567, 14.4 }, new[] {
                day.Values[FieldNameEnum.OpenPrice], day.Values[FieldNameEnum.HighPrice], day.Values[FieldNameEnum.LowPrice],
                day.Values[FieldNameEnum.ClosePrice], day.Values[FieldNameEnum.Volume], day.Values[FieldNameEnum.AdjClose] });
        }

        [Fact]
        public void YahooUnknownCodeGivesEmptyList()
        {
            // An unknown code yields an empty list rather than an exception.
            Assert.Empty(new YahooFinanceDataSource().GetHistoricalData("NOPE", null, new DateTime(2024, 3, 1), new DateTime(2024, 3, 8)));
        }

        [Fact]
        public void WsjClosingKeysEveryRowByCode()
        {
            WSJNYSEStockDataSource source = new WSJNYSEStockDataSource();
            int events = 0;
            source.HistoricalDataEvent += (sender, e) => events++;

            // DateTime.Today is passed, yet the assertions expect 2024-03-08 from the served file,
            // with the older 03-07 row left out.
            DailyClosingList list = source.GetDailyClosing(DateTime.Today);

            Assert.Equal(2, events);
            // The keys come out as AAA, BBB even though the file lists BBB first.
            Assert.Equal(new[] { "AAA", "BBB" }, Array.ConvertAll(new List<IProductCode>(list.Keys).ToArray(), c => c.ProductCode));
            HistoricalData beta = list[new SimpleProductCode("BBB")];
            Assert.Equal(new DateTime(2024, 3, 8), beta.Date);
            Assert.Equal(new[] { 20.5, 21, 19.75, 20.25, 1500000 }, new[] {
                beta.Values[FieldNameEnum.OpenPrice], beta.Values[FieldNameEnum.HighPrice], beta.Values[FieldNameEnum.LowPrice],
                beta.Values[FieldNameEnum.ClosePrice], beta.Values[FieldNameEnum.Volume] });
        }

        [Fact]
        public void PagesAreReadWithUsNumbersWhateverTheMachineCulture()
        {
            CultureInfo saved = CultureInfo.CurrentCulture;
            // de-DE uses a comma as its decimal separator, so this test passes only if the sources
            // parse numbers independently of the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                HistoricalData day = new YahooFinanceDataSource().GetHistoricalData("IBM", null, new DateTime(2024, 3, 7), new DateTime(2024, 3, 7))[new DateTime(2024, 3, 7)];
                HistoricalData beta = new WSJNYSEStockDataSource().GetDailyClosing(DateTime.Today)[new SimpleProductCode("BBB")];

                Assert.Equal(new[] { 13.5, 1234567 }, new[] { day.Values[FieldNameEnum.OpenPrice], day.Values[FieldNameEnum.Volume] });
                Assert.Equal(new[] { 20.25, 1500000 }, new[] { beta.Values[FieldNameEnum.ClosePrice], beta.Values[FieldNameEnum.Volume] });
            }
            finally
            {
                // Restored in finally so that a failed assertion does not leave de-DE set for
                // later tests on this thread.
                CultureInfo.CurrentCulture = saved;
            }
        }

        [Fact]
        public void GetWebPageGivesUpAfterThreeFailures()
        {
            // Dispose restores the saved proxy afterwards, even though this test replaces the one
            // set by the constructor.
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + Ports.Closed());
            YahooFinanceDataSource source = new YahooFinanceDataSource();
            List<string> messages = new List<string>();
            source.StatusEvent += (sender, e) => messages.Add(e.Message);

            Assert.Empty(source.GetHistoricalData("IBM", null, new DateTime(2024, 3, 1), new DateTime(2024, 3, 8)));
            // Three "GetWebPage " status messages are expected, one per failed attempt, before the
            // empty list is returned.
            Assert.Equal(3, messages.FindAll(m => m.StartsWith("GetWebPage ")).Count);
        }
    }
}
