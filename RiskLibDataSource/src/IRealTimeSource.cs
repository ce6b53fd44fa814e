using System.Collections.Generic;
using RiskLib;
using System.Xml.Serialization;

namespace RiskLib.DataSource
{
    public delegate void RealTimeSourceEventHandler(object sender, RealTimeDataEventArgs e);

	/// <summary>
	/// Realtime data sources will inherit from this interface.  It
	/// includes a method to subscribe to a symbol.
	/// </summary>
	public interface IRealTimeSource
	{
		/// <summary>
		/// Maps field names to the source's real-time field names.
		/// </summary>
		FieldMappingList RealTimeFields{ get; set; }

        event RealTimeSourceEventHandler RealTimeDataEvent;
        void GotRealTimeData(RealTimeDataEventArgs args);

        /// <summary>
        /// Starts updates for the given fields; the bool reports whether the subscription was
        /// accepted.
        /// </summary>
        bool Subscribe(IProductCode code, List<FieldNameEnum> fields);
	}
}
