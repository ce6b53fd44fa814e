/*
 * Binds the WSJUSStock scraper to the XNYS exchange code and to one fixed daily closing page.
 */
namespace RiskLib.DataSource
{
    public class WSJNYSEStockDataSource : WSJUSStock
    {
        public WSJNYSEStockDataSource() : 
            base(RiskLib.ExchangeCodeEnum.XNYS,
                "http://online.wsj.com/mdc/public/page/2_3024-NYSE.html?mod=topnav_2_3021") {}
    }
}
