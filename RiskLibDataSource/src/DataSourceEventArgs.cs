/*
 * Event argument types for source messages and for fundamental, real-time and historical data. All
 * derive from DataSourceEventArgs, so each can carry a Message, and their data sits in public
 * fields set by whoever raises the event.
 */
using System;
using RiskLib;

namespace RiskLib.DataSource
{
    public class DataSourceEventArgs : EventArgs
    {
        public string Message;

        public DataSourceEventArgs() { }
        public DataSourceEventArgs(string msg)
        {
            Message = msg;
        }
    }

    public class FundamentalDataEventArgs : DataSourceEventArgs
    {
        public IProductCode productCode;
        public FundamentalDataList fieldDatas;

        /// <summary>
        /// Only the data list and the message are set here, so productCode stays null unless it is
        /// assigned afterwards.
        /// </summary>
        public FundamentalDataEventArgs(FundamentalDataList productFieldDatas, string message) : base(message)
        {
            fieldDatas = productFieldDatas;
        }
    }

    public class RealTimeDataEventArgs : DataSourceEventArgs
    {
        public RiskLib.IProductCode productCode;
        public RiskLib.FieldNameEnum fieldName;
        public double value;

        public RealTimeDataEventArgs() { }
    }

    public class HistoricalDataEventArgs : DataSourceEventArgs
    {
        public RiskLib.IProductCode product;
        public RiskLib.HistoricalData Data;

        public HistoricalDataEventArgs() { }
    }
}
