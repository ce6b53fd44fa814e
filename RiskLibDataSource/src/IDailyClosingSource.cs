using System;
using RiskLib;

namespace RiskLib.DataSource
{
    /// <summary>
    /// Daily closing data sources will inherit from this interface.
    /// </summary>
    public interface IDailyClosingSource : IHistoricalBase
    {
        /// <summary>
        /// Returns closing records keyed by product code.
        /// </summary>
        DailyClosingList GetDailyClosing(DateTime date);
    }
}
