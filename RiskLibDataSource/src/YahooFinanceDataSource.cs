/*
 * Downloads daily price history for one ticker from Yahoo Finance's paged HTML table.
 * GetHistoricalData builds the first query URL from the date range and then loops. Each pass
 * fetches a page, turns each reQuote row into a HistoricalData keyed by its date, raises
 * HistoricalDataEvent for it, and follows the Next link until a page has none.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using RiskLib;

#endregion

namespace RiskLib.DataSource
{
	public class YahooFinanceDataSource: HistoricalTextDataSource
	{   
		// Ticker List Format:
		// Code; CompanyName; Market; IndustryCode (optional)
		private Regex reTicker = new Regex(@"<tr([^>]*>){3}(?<code>[^<']+)([^>]*>){3}(?<name>[^<]*)([^>]*>){2}(?<market>[^<]*)(([^>]*>){2}(?<industry>[^<]*))?([^>]*>){5}</tr>" );
		private Regex reTickerNext = new Regex(@"href=\""(?<url>[^""]*)\"">\sNext");

		// Quote Format:
		// Date; Open; High; Low; Close; Volume; AdjClose
		private Regex reQuote = new Regex(@"<tr><td class=\""yfnc_tabledata1[^>]*>(?<DataDate>\d[^<]*)([^>]*>){2}(?<OpenPrice>[^<]*)([^>]*>){2}(?<HighPrice>[^<]*)([^>]*>){2}(?<LowPrice>[^<]*)([^>]*>){2}(?<ClosePrice>[^<]*)([^>]*>){2}(?<Volume>[^<]*)([^>]*>){2}(?<AdjClose>[^<]*)</td></tr>");
		private Regex reQuoteNext = new Regex(@"href=\""(?<url>[^""]*)\"">\s?Next");

		/// <summary>
		/// Each value names a reQuote group, and the DataDate entry also supplies the record's
		/// Date.
		/// </summary>
		private FieldMappingList historicalFields = new FieldMappingList(){
			{FieldNameEnum.DataDate, "DataDate"},
			{FieldNameEnum.OpenPrice, "OpenPrice"},
			{FieldNameEnum.HighPrice, "HighPrice"},
			{FieldNameEnum.LowPrice, "LowPrice"},
			{FieldNameEnum.ClosePrice, "ClosePrice"},
			{FieldNameEnum.AdjClose, "AdjClose"},
			{FieldNameEnum.Volume, "Volume"},
		};

        protected override IProductCode GetProductCodeFromMatch(Match match)
        {
            return new SimpleProductCode(match.Groups["code"].Value);
        }
		
		public override HistoricalDataList GetHistoricalData(string productCode, 
			List<FieldNameEnum> fieldList, 
			DateTime startDate, DateTime endDate)
		{
            HistoricalDataList hlist = new HistoricalDataList(new SimpleProductCode(productCode));

			// Date parts go in as a two-digit month and day and a four-digit year, so a start of 5
			// March 2009 gives a=03&b=05&c=2009.
			Uri quoteUrl = new Uri("http://finance.yahoo.com/q/hp?s=" + productCode +
				"&a=" + startDate.ToString("MM") + "&b=" + startDate.ToString("dd") + "&c=" + startDate.ToString("yyyy") +
				"&d=" + endDate.ToString("MM") + "&e=" + endDate.ToString("dd") + "&f=" + endDate.ToString("yyyy") + "&g=d");
			// Dates and numbers on the page are parsed with US English rules whatever the machine
			// culture.
			CultureInfo en = new CultureInfo("en-us");

			bool NoNext = false;
			do {
				SendMessage("Getting " + quoteUrl.AbsoluteUri);
				string content = GetWebPage(quoteUrl.AbsoluteUri);

				foreach (Match quoteMatch in reQuote.Matches(content)) {
					HistoricalData d = new HistoricalData();

					d.ProductCode = hlist.ProductCode;
					// Fields come from historicalFields, so every mapped group is read for each
					// row. DataDate text such as "Mar 5, 2009" fails the numeric parse, so it sets
					// Date but adds no value.
					foreach (FieldNameEnum field in historicalFields.Keys) {
						if (field == FieldNameEnum.DataDate)
							d.Date = DateTime.Parse(quoteMatch.Groups[historicalFields[FieldNameEnum.DataDate]].Value, en);
						double v = 0;
						if (double.TryParse(quoteMatch.Groups[historicalFields[field]].Value, NumberStyles.Float | NumberStyles.AllowThousands, en, out v))
							d.Values.Add(field, v);
					}

                    HistoricalDataEventArgs args = new HistoricalDataEventArgs();
                    args.product = d.ProductCode;
                    args.Data = d;
                    this.GotHistoricalData(args);
					// A date already in the list keeps its first record, although the event was
					// still raised for the repeat.
					if (!hlist.ContainsKey(d.Date))
						hlist.Add(d.Date, d);
				}

				// When no Next link exists the match fails with an empty url group, so the loop
				// ends through the inner else branch.
				Match quoteNextMatch = reQuoteNext.Match(content);
				if (quoteNextMatch == null) {
					NoNext = true;
				} else {
					if (quoteNextMatch.Groups["url"].Value.Length > 0) {
						// Relative links resolve against the current page, and &amp; entities are
						// turned back into & so the query string stays valid.
						quoteUrl = new Uri(quoteUrl, quoteNextMatch.Groups["url"].Value.Replace("&amp;", "&"));
					} else {
						NoNext = true;
					}
				}
			} while (!NoNext);

			return hlist;
		}

		#region Overridden Properties IHistoricalDataSource Members
		
		public override FieldMappingList HistoricalFields {
            get { return historicalFields; }
            set { historicalFields = value; }
		}

		#endregion
	}
}
