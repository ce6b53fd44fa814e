/*
 * Scrapes one exchange's daily closing table from a web page. GetDailyClosing downloads the page
 * with a preset cookie and reads the trading date from a span. It then hands the content, reWSJ
 * and HistoricalFields to ParseDailyQuoteList, which turns each matched row into quotes keyed by
 * the Code group.
 */
#region Using directives

using System;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using RiskLib;

#endregion

namespace RiskLib.DataSource
{
    public abstract class WSJUSStock : DailyClosingTextDataSource
    {
        protected Uri url;

        /// <summary>
        /// Group names must equal the values in historicalFields. ClosePrice only matches digits,
        /// commas and dots, so a row with other text there is not matched at all.
        /// </summary>
        private Regex reWSJ = new Regex(@"<tr([^>]*>){3}(?<EnglishName>[^<]+)([^>]+>){5}(?<Code>[^<]+)([^>]+>){5}(?<OpenPrice>[^<]+)([^>]+>){4}(?<HighPrice>[^<]+)([^>]+>){4}(?<LowPrice>[^<]+)([^>]+>){4}(?<ClosePrice>[\d,.]+)([^>]+>){16}(?<Volume>[^<]+)", RegexOptions.IgnoreCase);
        private Regex reDate = new Regex(@"<span class=(""){0,1}p12(""){0,1}>[^,]+day,\s(?<date>[^<]+)([^>]*>){3}", RegexOptions.IgnoreCase);
        protected ExchangeCodeEnum exchange;
        private string wsjCookies;
        protected FieldMappingList historicalFields = new FieldMappingList(){
            {FieldNameEnum.OpenPrice, "OpenPrice"},
            {FieldNameEnum.HighPrice, "HighPrice"},
            {FieldNameEnum.LowPrice, "LowPrice"},
            {FieldNameEnum.ClosePrice, "ClosePrice"},
            {FieldNameEnum.Volume, "Volume"},
        };

        public WSJUSStock(ExchangeCodeEnum exchangeCode, string dailyClosingUrl)
        {
            // The cookie's expiry is a week after construction, written in RFC 1123 form by the
            // "r" format.
            wsjCookies = "survey=true; expires=" + DateTime.Now.AddDays(7).ToString("r") + "; path=/; domain=.wsj.com";
            url = new Uri(dailyClosingUrl);
            this.exchange = exchangeCode;
        }

        public override DailyClosingList GetDailyClosing(DateTime date)
        {
            // If for some reason we don't get a date from the page, we'll fail
            string content = GetWebPage(url.AbsoluteUri, wsjCookies);
            DateTime d = DateTime.Parse(reDate.Match(content).Groups["date"].Value);

            return ParseDailyQuoteList(d, content, this.reWSJ, HistoricalFields);
        }

        protected override IProductCode GetProductCodeFromMatch(Match match)
        {
            string code = match.Groups["Code"].Value;
            return new SimpleProduct(code);
        }

        #region Overridden Properties IDailyClosingSource Members

        /// <summary>
        /// A new mapping takes effect on the next GetDailyClosing call.
        /// </summary>
        public override FieldMappingList HistoricalFields
        {
            get { return historicalFields; }
            set { historicalFields = value; }
        }

        #endregion
    }
}
