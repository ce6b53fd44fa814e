/*
 * Base for sources that read one day's closing quotes from downloaded text. A derived class
 * fetches the content and calls ParseDailyQuoteList with the trading date, a row regex and a
 * field-to-group mapping. Each match becomes one HistoricalData keyed by the product code from
 * GetProductCodeFromMatch, and each is raised through HistoricalDataEvent before it is stored.
 */
#region Using directives

using System;
using System.Globalization;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using RiskLib;

#endregion

namespace RiskLib.DataSource
{
	public abstract class DailyClosingTextDataSource : TextDataSource, IDailyClosingSource
    {
        public abstract DailyClosingList GetDailyClosing(DateTime date);

        public abstract FieldMappingList HistoricalFields { get; set; }

        #region Event Handling for Derived Classes
        public event HistoricalDataEventHandler HistoricalDataEvent;
        public void GotHistoricalData(HistoricalDataEventArgs args)
        {
            if (HistoricalDataEvent != null) {
                HistoricalDataEvent(this, args);
            }
        }
        #endregion

        /// <summary>
        /// Group text is parsed as an invariant-culture number that allows thousands separators, so
        /// "1,234.50" gives 1234.5, while text like "n/a" just leaves that field out. Any exception
        /// stops the loop and is reported through SendMessage, and the quotes gathered so far are
        /// still returned.
        /// </summary>
        protected DailyClosingList ParseDailyQuoteList(DateTime d, string content, Regex regex, FieldMappingList fields)
        {
            DailyClosingList qList = new DailyClosingList();
            try
            {
                // Go through all the lines in the file
                MatchCollection lines = regex.Matches(content);
                foreach (Match line in lines)
                {
                    HistoricalData quote = new HistoricalData();
                    quote.Date = d;
                    quote.ProductCode = this.GetProductCodeFromMatch(line);

                    // Go through all of the fields we'll need and parse each one
                    foreach (FieldNameEnum field in fields.Keys)
                    {
                        double v = 0;
                        if (double.TryParse(line.Groups[fields[field]].Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out v))
                            quote.Values.Add(field, v);
                    }

                    HistoricalDataEventArgs args = new HistoricalDataEventArgs();
                    args.product = quote.ProductCode;
                    args.Data = quote;
                    this.GotHistoricalData(args);

                    qList.Add(quote.ProductCode, quote);
                }
            }
            catch (Exception ex)
            {
                base.SendMessage("Error: " + ex.Message);
            }

            return qList;
        }
    }
}
