/*
 * Runs xUnit tests of BloombergDataSource against a local BloombergService that serves data from a
 * JSON file. The class fixture writes one security, with reference fields and four daily history
 * rows, to a temporary file. It starts the service once for the whole test class and gives each
 * test a new source connected to the service's port. Dispose stops the service and deletes the
 * file. Because every test talks to the same running service, its state (such as the session
 * count) carries over between tests, so tests compare against a value read first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using BloombergStandIn;
using RiskLib;
using RiskLib.DataSource;
using Xunit;

namespace RiskLib.Tests
{
    public class BloombergServiceFixture : IDisposable
    {
        public readonly BloombergService Service;
        /// <summary>
        /// GetTempFileName creates an empty file; the constructor then overwrites it with the JSON
        /// data before the service reads it.
        /// </summary>
        private readonly string dataFile = Path.GetTempFileName();

        public BloombergServiceFixture()
        {
            // History has rows for days 1, 4, 5 and 6 only, and reference PX_LAST is 12.5, the
            // value the subscription test expects back.
            File.WriteAllText(dataFile, @"{
  ""AAA US Equity"": {
    ""reference"": { ""NAME"": ""AAA CORP"", ""CRNCY"": ""USD"", ""EQY_SH_OUT_ACTUAL"": 1500, ""PX_LAST"": 12.5 },
    ""history"": [
      { ""date"": ""2024-03-01"", ""PX_OPEN"": 10, ""PX_LAST"": 10.5, ""PX_VOLUME"": 100 },
      { ""date"": ""2024-03-04"", ""PX_OPEN"": 10.5, ""PX_LAST"": 11, ""PX_VOLUME"": 200 },
      { ""date"": ""2024-03-05"", ""PX_OPEN"": 11, ""PX_LAST"": 12, ""PX_VOLUME"": 300 },
      { ""date"": ""2024-03-06"", ""PX_OPEN"": 12, ""PX_LAST"": 12.5, ""PX_VOLUME"": 400 }
    ]
  }
}");
            // The listening port is not fixed here; NewSource reads it back from Service.Port, so
            // the second argument only needs to be what the service accepts.
            Service = new BloombergService(dataFile, 0);
            // The service must be running before any source is built, because the
            // BloombergDataSource constructor throws when it finds no service.
            Service.Start();
        }

        /// <summary>
        /// Each call returns a new source, so event handlers and subscriptions attached in one test
        /// never reach another, while all sources share the one service.
        /// </summary>
        public BloombergDataSource NewSource()
        {
            return new BloombergDataSource("127.0.0.1", Service.Port);
        }

        public void Dispose()
        {
            Service.Stop();
            File.Delete(dataFile);
        }
    }

    public class BloombergDataSourceTests : IClassFixture<BloombergServiceFixture>
    {
        private readonly BloombergServiceFixture fixture;

        public BloombergDataSourceTests(BloombergServiceFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ConstructingWithoutServiceThrows()
        {
            // Ports.Closed returns a loopback port with nothing listening, so the constructor
            // itself must throw; Assert.Throws<Exception> passes only for exactly that type, not a
            // subclass.
            Exception ex = Assert.Throws<Exception>(() => new BloombergDataSource("127.0.0.1", Ports.Closed()));
            Assert.StartsWith("No Bloomberg service found", ex.Message);
        }

        [Fact]
        public void HistoricalDataReturnsTheDaysInRange()
        {
            BloombergDataSource source = fixture.NewSource();
            List<HistoricalDataEventArgs> events = new List<HistoricalDataEventArgs>();
            source.HistoricalDataEvent += (sender, e) => events.Add(e);

            // Both bounds are inclusive: the range day 4 to day 5 returns exactly those two rows,
            // with close 11 on day 4, open 11 and volume 300 on day 5.
            HistoricalDataList list = source.GetHistoricalData(new SimpleProduct("AAA US Equity"), new DateTime(2024, 3, 4), new DateTime(2024, 3, 5));

            Assert.Equal(new[] { new DateTime(2024, 3, 4), new DateTime(2024, 3, 5) }, list.Keys);
            Assert.Equal(11, list[new DateTime(2024, 3, 4)].Values[FieldNameEnum.ClosePrice]);
            Assert.Equal(11, list[new DateTime(2024, 3, 5)].Values[FieldNameEnum.OpenPrice]);
            Assert.Equal(300, list[new DateTime(2024, 3, 5)].Values[FieldNameEnum.Volume]);
            // One HistoricalDataEvent is raised for each returned day, and the first one comes for
            // day 4.
            Assert.Equal(2, events.Count);
            // ToShortDateString depends on the current culture, so the expected prefix is built
            // with the same call rather than a literal.
            Assert.StartsWith(new DateTime(2024, 3, 4).ToShortDateString() + " AAA US Equity", events[0].Data.ToString());
        }

        [Fact]
        public void UnknownSecurityGivesEmptyHistory()
        {
            // A code the service does not know yields an empty list rather than an exception.
            HistoricalDataList list = fixture.NewSource().GetHistoricalData(new SimpleProduct("ZZZ US Equity"), new DateTime(2024, 3, 1), new DateTime(2024, 3, 6));

            Assert.Empty(list);
        }

        [Fact]
        public void FundamentalDataReturnsDefaultFields()
        {
            BloombergDataSource source = fixture.NewSource();
            SimpleProduct product = new SimpleProduct("AAA US Equity");
            FundamentalDataEventArgs received = null;
            source.FundamentalDataEvent += (sender, e) => received = e;

            // The request is the product's default fundamental fields plus Delta; only EnglishName
            // (NAME) and Currency (CRNCY) have data, so fields without a value are left out and
            // the count is 2.
            FundamentalDataList list = source.GetFundamentalData(product, new List<FieldNameEnum>(product.FundamentalFields) { FieldNameEnum.Delta });

            Assert.Equal("AAA CORP", list[FieldNameEnum.EnglishName].Data);
            Assert.Equal("USD", list[FieldNameEnum.Currency].Data);
            Assert.Equal(2, list.Count);
            // The event carries the very product and list objects the call used and returned, not
            // copies.
            Assert.Same(product, received.productCode);
            Assert.Same(list, received.fieldDatas);
        }

        [Fact]
        public void SubscribeRaisesLastPrice()
        {
            BloombergDataSource source = fixture.NewSource();
            ManualResetEventSlim got = new ManualResetEventSlim();
            RealTimeDataEventArgs received = null;
            // The price arrives asynchronously, so the handler sets a signal and the test waits up
            // to ten seconds before checking what it stored.
            source.RealTimeDataEvent += (sender, e) => { received = e; got.Set(); };

            Assert.True(source.Subscribe(new SimpleProductCode("AAA US Equity"), new List<FieldNameEnum> { FieldNameEnum.LastPrice }));

            Assert.True(got.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal("AAA US Equity", received.productCode.ProductCode);
            Assert.Equal(FieldNameEnum.LastPrice, received.fieldName);
            Assert.Equal(12.5, received.value);
        }

        [Fact]
        public void SubscribingAgainAddsToTheOneRealTimeSession()
        {
            BloombergDataSource source = fixture.NewSource();
            // The session count belongs to the shared service and may already include sessions
            // from other tests, so only the change is checked.
            int before = fixture.Service.Sessions;
            // The countdown needs two signals, one price event for each Subscribe call.
            CountdownEvent prices = new CountdownEvent(2);
            source.RealTimeDataEvent += (sender, e) => prices.Signal();

            Assert.True(source.Subscribe(new SimpleProductCode("AAA US Equity"), new List<FieldNameEnum> { FieldNameEnum.LastPrice }));
            Assert.True(source.Subscribe(new SimpleProductCode("AAA US Equity"), new List<FieldNameEnum> { FieldNameEnum.LastPrice }));

            Assert.True(prices.Wait(TimeSpan.FromSeconds(10)));
            // Two subscriptions on one source open exactly one new session on the service.
            Assert.Equal(before + 1, fixture.Service.Sessions);
        }

        [Fact]
        public void GetFieldNameMapsBloombergTags()
        {
            BloombergDataSource source = fixture.NewSource();

            // The Bloomberg tag EQY_SH_OUT_ACTUAL maps to OutstandingShares; an unknown tag throws
            // ArgumentOutOfRangeException rather than returning a default.
            Assert.Equal(FieldNameEnum.OutstandingShares, source.GetFieldName("EQY_SH_OUT_ACTUAL"));
            Assert.Throws<ArgumentOutOfRangeException>(() => source.GetFieldName("NO_SUCH_FIELD"));
        }
    }
}
