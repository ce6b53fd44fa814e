/*
 * Unit tests for RiskLib's value types that need no service. Product tests cover how constructor
 * field lists extend the defaults, ordering by code and an XML round trip. Historical tests use
 * the Day and List helpers to build records for one code in one month. They check record and list
 * arithmetic, inclusive date ranges, log returns, copying a field and trimming several lists to
 * shared dates. Field tests cover fundamental list arithmetic, merging updates and the type flags
 * each field kind reports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using RiskLib;
using Xunit;

namespace RiskLib.Tests
{
    public class ProductTests
    {
        private class Bond : AbstractProduct
        {
            /// <summary>
            /// Passes Coupon as an extra fundamental field and AccruedInterest as an extra
            /// historical field.
            /// </summary>
            public Bond(string code)
                : base(new SimpleProductCode(code), new List<FieldNameEnum> { FieldNameEnum.Coupon }, new List<FieldNameEnum> { FieldNameEnum.AccruedInterest }) { }
        }

        [Fact]
        public void ConstructorListsExtendTheDefaults()
        {
            Bond bond = new Bond("XS1");

            // The defaults come first (EnglishName, Currency, ChineseName) and the extra field is
            // appended after them.
            Assert.Equal(new[] { FieldNameEnum.EnglishName, FieldNameEnum.Currency, FieldNameEnum.ChineseName, FieldNameEnum.Coupon }, bond.FundamentalFields);
            // A plain product has 6 default historical fields, so index 6 is the seventh, the
            // added AccruedInterest.
            Assert.Equal(FieldNameEnum.AccruedInterest, bond.HistoricalFields[6]);
            Assert.Equal(6, new SimpleProduct("IBM").HistoricalFields.Count);
            // For the Bloomberg code type the product answers with the plain code string it was
            // built with.
            Assert.Equal("XS1", bond.GetProductCode(ProductCodeTypeEnum.Bloomberg));
        }

        [Fact]
        public void DailyClosingListSortsByCode()
        {
            DailyClosingList list = new DailyClosingList();
            foreach (string code in new[] { "MSFT", "AAPL", "IBM" })
                list.Add(new SimpleProduct(code), new HistoricalData());

            // Keys come out as AAPL, IBM, MSFT although they were added as MSFT, AAPL, IBM.
            Assert.Equal(new[] { "AAPL", "IBM", "MSFT" }, Array.ConvertAll(new List<IProductCode>(list.Keys).ToArray(), c => c.ProductCode));
            // A SimpleProductCode compares with a SimpleProduct by code alone, so "A" sorts before
            // "B".
            Assert.True(new SimpleProductCode("A").CompareTo(new SimpleProduct("B")) < 0);
        }

        [Fact]
        public void XmlProductRoundTrips()
        {
            Product product = new Product { ID = "p1", productType = ProductTypeEnum.Stock };
            // typeSpecified must be true or XmlSerializer omits the optional type attribute and it
            // would not round-trip.
            product.productCode.Add(new ProductCode { type = ProductCodeTypeEnum.ISIN, typeSpecified = true, Value = "US4592001014" });
            product.productName.Add(new LangString { lang = LanguageEnum.en, Value = "IBM" });
            FieldDataCollection chain = new FieldDataCollection();
            chain.Items.Add(new FieldData { fieldName = FieldNameEnum.Strike, Value = "150" });
            product.fieldData.Items.Add(new FieldData { fieldName = FieldNameEnum.Currency, Value = "USD" });
            // The collection is added as an item next to a plain FieldData, so the items mix both
            // kinds.
            product.fieldData.Items.Add(chain);

            XmlSerializer serializer = new XmlSerializer(typeof(Product));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, product);
            Product back = (Product)serializer.Deserialize(new StringReader(writer.ToString()));

            Assert.Equal("p1", back.ID);
            Assert.Equal(ProductCodeTypeEnum.ISIN, back.productCode[0].type);
            Assert.Equal("US4592001014", back.productCode[0].Value);
            Assert.Equal("IBM", back.productName[0].Value);
            Assert.Equal("USD", ((FieldData)back.fieldData.Items[0]).Value);
            // The nested collection comes back as a FieldDataCollection holding its Strike field.
            Assert.Equal(FieldNameEnum.Strike, ((FieldData)((FieldDataCollection)back.fieldData.Items[1]).Items[0]).fieldName);
        }
    }

    public class HistoricalDataTests
    {
        private static readonly IProductCode Code = new SimpleProductCode("IBM");

        private static HistoricalData Day(int day, params (FieldNameEnum, double)[] values)
        {
            // Every record gets the same code and a date in one month, with day as the day of the
            // month.
            HistoricalData data = new HistoricalData { Date = new DateTime(2024, 3, day), ProductCode = Code };
            foreach (var (field, value) in values)
                data.Values.Add(field, value);
            return data;
        }

        private static HistoricalDataList List(params HistoricalData[] days)
        {
            HistoricalDataList list = new HistoricalDataList(Code);
            // Records are keyed by their own Date.
            foreach (HistoricalData day in days)
                list.Add(day.Date, day);
            return list;
        }

        [Fact]
        public void RecordAddsAndScales()
        {
            HistoricalData left = Day(1, (FieldNameEnum.ClosePrice, 10), (FieldNameEnum.Volume, 5));
            // The sum keeps the left date; fields both records have are added (close 10 + 1 = 11,
            // volume 5 + 2 = 7), and OpenPrice, only on the right, is dropped, leaving 2 values.
            HistoricalData sum = left + Day(2, (FieldNameEnum.ClosePrice, 1), (FieldNameEnum.Volume, 2), (FieldNameEnum.OpenPrice, 3));

            Assert.Equal(new DateTime(2024, 3, 1), sum.Date);
            Assert.Equal(11, sum.Values[FieldNameEnum.ClosePrice]);
            Assert.Equal(2, sum.Values.Count);
            // Scaling returns a new record with close 20; the next line shows left still holds 10.
            Assert.Equal(20, (left * 2).Values[FieldNameEnum.ClosePrice]);
            Assert.Equal(10, left.Values[FieldNameEnum.ClosePrice]);
            // Addition looks up each left field on the right, so a right record without Volume
            // throws KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => left + Day(1, (FieldNameEnum.ClosePrice, 1)));
        }

        [Fact]
        public void ListsUniteAndScaleByDate()
        {
            // Lists unite by date: day 1 only on the left gives 1, day 2 on both gives 2 + 5 = 7,
            // day 3 only on the right gives 7.
            HistoricalDataList sum = List(Day(1, (FieldNameEnum.ClosePrice, 1)), Day(2, (FieldNameEnum.ClosePrice, 2)))
                + List(Day(2, (FieldNameEnum.ClosePrice, 5)), Day(3, (FieldNameEnum.ClosePrice, 7)));

            Assert.Equal(new[] { 1.0, 7, 7 }, Array.ConvertAll(new List<HistoricalData>(sum.Values).ToArray(), d => d.Values[FieldNameEnum.ClosePrice]));
            // Scaling the list doubles day 3 from 7 to 14.
            Assert.Equal(14, (sum * 2)[new DateTime(2024, 3, 3)].Values[FieldNameEnum.ClosePrice]);
        }

        [Fact]
        public void GetHistoricalDataKeepsBothBounds()
        {
            HistoricalDataList list = List(Day(1), Day(2), Day(3), Day(4));

            // Both bounds are kept: days 2 to 3 of four days give exactly days 2 and 3.
            Assert.Equal(new[] { new DateTime(2024, 3, 2), new DateTime(2024, 3, 3) }, list.GetHistoricalData(new DateTime(2024, 3, 2), new DateTime(2024, 3, 3)).Keys);
        }

        [Fact]
        public void ReturnsSkipMissingAndZeroPrices()
        {
            // Day 1 (100) is the first price; day 2 lacks a close and day 3 is zero, so both are
            // skipped; day 4 (110) gives ln(110/100) = ln 1.1, keyed on day 4.
            HistoricalDataList returns = List(Day(1, (FieldNameEnum.ClosePrice, 100)), Day(2), Day(3, (FieldNameEnum.ClosePrice, 0)), Day(4, (FieldNameEnum.ClosePrice, 110)))
                .ConvertToHistoricalReturn(FieldNameEnum.ClosePrice);

            Assert.Equal(new[] { new DateTime(2024, 3, 4) }, returns.Keys);
            Assert.Equal(Math.Log(1.1), returns[new DateTime(2024, 3, 4)].Values[FieldNameEnum.DailyReturn], 12);
            // An empty list gives an empty result rather than throwing.
            Assert.Empty(new HistoricalDataList().ConvertToHistoricalReturn(FieldNameEnum.ClosePrice));
        }

        [Fact]
        public void CopyToWritesTheFieldInDateOrder()
        {
            double[] array = new double[2];
            // Day 2 is added first, yet 10 is written before 20, so values are copied in date
            // order.
            List(Day(2, (FieldNameEnum.Volume, 20)), Day(1, (FieldNameEnum.Volume, 10))).CopyTo(FieldNameEnum.Volume, array);

            Assert.Equal(new[] { 10.0, 20 }, array);
        }

        [Fact]
        public void CommonListTrimsEveryListToSharedDates()
        {
            // The base list has days 1 to 3 and the other list days 2 to 4; after Add both keep
            // only the shared days 2 and 3.
            CommonHistoricalDataList common = new CommonHistoricalDataList(List(Day(1), Day(2), Day(3)));
            HistoricalDataList other = new HistoricalDataList(new SimpleProductCode("MSFT"));
            other.Add(new DateTime(2024, 3, 2), Day(2));
            other.Add(new DateTime(2024, 3, 3), Day(3));
            other.Add(new DateTime(2024, 3, 4), Day(4));

            common.Add(other);

            Assert.Equal(2, common.Count);
            Assert.Equal(new[] { new DateTime(2024, 3, 2), new DateTime(2024, 3, 3) }, common.BaseList.Keys);
            Assert.Equal(new[] { new DateTime(2024, 3, 2), new DateTime(2024, 3, 3) }, common[other.ProductCode].Keys);
        }
    }

    public class FieldDataTests
    {
        private static FieldString Text(string value)
        {
            return new FieldString { Data = value };
        }

        [Fact]
        public void FundamentalListsAddAndDivide()
        {
            FundamentalDataList left = new FundamentalDataList { { FieldNameEnum.Price, (FieldNumeric)3.0 }, { FieldNameEnum.EnglishName, Text("IBM") }, { FieldNameEnum.Delta, (FieldNumeric)1.0 } };
            FundamentalDataList right = new FundamentalDataList { { FieldNameEnum.EnglishName, Text("IBM") }, { FieldNameEnum.Price, (FieldNumeric)4.5 } };

            // Common fields follow the left list's order, and Delta, only on the left, is
            // excluded.
            Assert.Equal(new[] { FieldNameEnum.Price, FieldNameEnum.EnglishName }, left.CommonFields(right));
            // The sum keeps only the common fields: Price 3 + 4.5 = 7.5, and the two names add to
            // a field whose data is 0.0.
            FundamentalDataList sum = left + right;
            Assert.Equal(2, sum.Count);
            Assert.Equal(7.5, sum[FieldNameEnum.Price].Data);
            Assert.Equal(0.0, sum[FieldNameEnum.EnglishName].Data);

            // Division scales numeric fields (3 / 2 = 1.5), reuses the same non-numeric field
            // object and leaves the left list unchanged.
            FundamentalDataList half = left / 2;
            Assert.Equal(1.5, half[FieldNameEnum.Price].Data);
            Assert.Same(left[FieldNameEnum.EnglishName], half[FieldNameEnum.EnglishName]);
            Assert.Equal(3.0, left[FieldNameEnum.Price].Data);
        }

        [Fact]
        public void UpdateListKeepsOnlyItsOwnKeys()
        {
            IProductCode ibm = new SimpleProductCode("IBM"), msft = new SimpleProductCode("MSFT"), aapl = new SimpleProductCode("AAPL");
            FundamentalDataList old = new FundamentalDataList(), updated = new FundamentalDataList();
            ProductFundamentalDataList list = new ProductFundamentalDataList { { ibm, old }, { msft, old } };

            // The result keeps only the receiver's keys: IBM takes the update, MSFT keeps its old
            // list, and AAPL, absent from the receiver, is ignored.
            ProductFundamentalDataList result = list.UpdateList(new ProductFundamentalDataList { { ibm, updated }, { aapl, updated } });

            Assert.Equal(2, result.Count);
            Assert.Same(updated, result[ibm]);
            Assert.Same(old, result[msft]);
        }

        [Fact]
        public void FieldsAnswerTheirTypes()
        {
            IFieldData[] fields = { new FieldInteger(), new FieldNumeric(), new FieldString(), new FieldDateTime(), new FieldEnumeration<LanguageEnum> { Data = LanguageEnum.zh } };
            Assert.Equal(new[] { typeof(int), typeof(double), typeof(string), typeof(DateTime), typeof(LanguageEnum) }, Array.ConvertAll(fields, f => f.DataType));
            // Only the integer and double fields report IsNumeric.
            Assert.Equal(new[] { true, true, false, false, false }, Array.ConvertAll(fields, f => f.IsNumeric));
            Assert.Equal(new[] { false, false, false, false, true }, Array.ConvertAll(fields, f => f.IsEnumeration));
            Assert.DoesNotContain(true, Array.ConvertAll(fields, f => f.IsCollection));

            StringList list = new StringList { Data = new List<string> { "a" } };
            Assert.True(list.IsCollection);
            Assert.False(list.IsNumeric || list.IsEnumeration);
            Assert.Equal(typeof(List<string>), list.DataType);
            // A collection field's Add gives a field with data 0.0, as adding strings does.
            Assert.Equal(0.0, list.Add(list).Data);
        }

        /// <summary>
        /// A concrete subclass so the test can create a string list field.
        /// </summary>
        private class StringList : GenericFieldList<string> { }

        [Fact]
        public void NumericFieldsAddAndStringsGiveZero()
        {
            // The cast from double builds numeric fields, and Add returns a new field with 1.5 +
            // 2.0 = 3.5.
            Assert.Equal(3.5, ((FieldNumeric)1.5).Add((FieldNumeric)2.0).Data);
            Assert.Equal(0.0, Text("a").Add(Text("b")).Data);
            // Assigning an int to a numeric field's Data throws InvalidCastException; 1 is not
            // accepted as 1.0.
            Assert.Throws<InvalidCastException>(() => new FieldNumeric().Data = 1);
        }
    }
}
