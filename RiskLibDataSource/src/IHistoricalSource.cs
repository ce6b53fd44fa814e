/*
 * Contracts for historical data. IHistoricalBase holds the field mapping and the per-record event
 * shared by daily-closing and ranged sources, IHistoricalSource adds date-range queries by product
 * or by code string, and IHistoricalDestination accepts a whole list for one product code.
 */
using System;
using System.Collections.Generic;
using RiskLib;
using System.Xml.Serialization;

namespace RiskLib.DataSource
{
    /// <summary>
    /// In the shown sources this is raised once per parsed record, with the record carried in the
    /// event arguments.
    /// </summary>
    public delegate void HistoricalDataEventHandler(object sender, HistoricalDataEventArgs e);

    public interface IHistoricalBase
    {
        FieldMappingList HistoricalFields { get; set; }
        event HistoricalDataEventHandler HistoricalDataEvent;
        void GotHistoricalData(HistoricalDataEventArgs args);
    }

	/// <summary>
	/// Historical data sources will inherit from this interface.
	/// </summary>
	public interface IHistoricalSource : IHistoricalBase
	{
		HistoricalDataList GetHistoricalData(IProduct product, DateTime startDate, DateTime endDate);
		HistoricalDataList GetHistoricalData(IProduct product, List<FieldNameEnum> fieldList, DateTime startDate, DateTime endDate);
		HistoricalDataList GetHistoricalData(string productCode, List<FieldNameEnum> fieldList, DateTime startDate, DateTime endDate);
	}

	/// <summary>
	/// Historical data destinations will inherit from this interface
	/// </summary>
	public interface IHistoricalDestination
	{
		int SaveHistoricalData(IProductCode productCode, HistoricalDataList hdList);
	}
}
