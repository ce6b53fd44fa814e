/*
 * Base for text-based historical sources. Both IProduct overloads end in the abstract string-code
 * overload that derived classes implement, and GotHistoricalData lets them raise
 * HistoricalDataEvent for each record.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using RiskLib;

#endregion

namespace RiskLib.DataSource
{
	public abstract class HistoricalTextDataSource : TextDataSource, IHistoricalSource {

		public abstract HistoricalDataList GetHistoricalData(string productCode,
			List<FieldNameEnum> fieldList, DateTime startDate, DateTime endDate);
		public abstract FieldMappingList HistoricalFields { get; set; }

        /// <summary>
        /// The field list comes from the product itself, not from this source's HistoricalFields
        /// mapping.
        /// </summary>
        public virtual HistoricalDataList GetHistoricalData(IProduct product,
            DateTime startDate, DateTime endDate)
        {
            return GetHistoricalData(product, product.HistoricalFields, startDate, endDate);
        }

        public virtual HistoricalDataList GetHistoricalData(IProduct product, List<FieldNameEnum> fieldList,
            DateTime startDate, DateTime endDate)
        {
            return GetHistoricalData(product.ProductCode, fieldList, startDate, endDate);
        }

        #region Event Handling for Derived Classes
        public event HistoricalDataEventHandler HistoricalDataEvent;
        /// <summary>
        /// Handlers are invoked only when at least one is attached, and otherwise the call does
        /// nothing.
        /// </summary>
        public void GotHistoricalData(HistoricalDataEventArgs args)
        {
            if (HistoricalDataEvent != null) {
                HistoricalDataEvent(this, args);
            }
        }
        #endregion
    }
}
