using System.Collections.Generic;
using RiskLib;
using System.Xml.Serialization;

namespace RiskLib.DataSource
{
    /// <summary>
    /// Raised with a batch of fundamental values for a product.
    /// </summary>
    public delegate void FundamentalDataEventHandler(object sender, FundamentalDataEventArgs e);

    /// <summary>
    /// Fundamental data sources will inherit from this interface.
    /// </summary>
    public interface IFundamentalSource
    {
        /// <summary>
        /// Fetches the source's default fundamental fields for the product.
        /// </summary>
        FundamentalDataList GetFundamentalData(IProduct product);
        FundamentalDataList GetFundamentalData(IProduct product, List<FieldNameEnum> fieldList);
        /// <summary>
        /// Maps each field name to the name the source uses for it.
        /// </summary>
        FieldMappingList FundamentalFields { get; set; }
        event FundamentalDataEventHandler FundamentalDataEvent;
        void GotFundamentalData(FundamentalDataEventArgs args);
    }

	/// <summary>
	/// Fundamental data destinations will inherit from this interface
	/// </summary>
	public interface IFundamentalDestination {
        /// <summary>
        /// Stores fundamental data for a product; returns an int count or status.
        /// </summary>
        int SaveFundamentalData(IProductCode productCode, FundamentalDataList fdList);
    }
}
