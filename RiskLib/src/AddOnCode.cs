/*
 * Declares the contracts a product type can take on in this library: code lookup and field lists,
 * expiry and strike, one or many underlyers, listing, ISIN, issuer and bond terms, plus historical
 * series and typed field values. IProduct builds on IProductCode, which builds on IComparable, and
 * IOption builds on IExpirable; the other interfaces stand alone for classes to mix in. No state
 * or call order is defined here.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
#endregion Using Directives

namespace RiskLib
{//interface extension add-on file
    #region Product Interface
    /// <summary>
    /// Inheriting IComparable means every product code type, and so every IProduct, must supply
    /// CompareTo.
    /// </summary>
    public interface IProductCode : IComparable
    {
        string ProductCode
        {
            get;
            set;
        }

        /// <summary>
        /// The enum argument picks which code scheme's string to return, while ProductCode holds a
        /// single string.
        /// </summary>
        string GetProductCode(ProductCodeTypeEnum codeType);
    }
    public interface IProduct : IProductCode
    {
        List<FieldNameEnum> FundamentalFields
        {
            get;
            set;
        }
        List<FieldNameEnum> HistoricalFields
        {
            get;
            set;
        }
    }
    #endregion Product Interface

    #region Derivative Inteface
    public interface IExpirable
    {
        DateTime ExpiryDate
        {
            get;
            set;
        }
    }

    public interface IOption : IExpirable
    {
        Double Strike
        {
            get;
            set;
        }
    }

    public interface IDerivativeSingleUnderler
    {
        IProduct Underlyer
        {
            get;
            set;
        }
    }

    public interface IDerivativeMultipleUnderlyer
    {
        /// <summary>
        /// Holds the underlying products themselves, as IProduct objects, not code strings.
        /// </summary>
        List<IProduct> UnderLyerCodes
        {
            get;
            set;
        }
    }
    #endregion Derivative Inteface

    #region Security Interface
    public interface IListed
    {
        string ListedExchange
        {
            get;
            set;
        }
    }

    public interface IStandardSecurity
    {
        string ISIN
        {
            get;
            set;
        }
    }

    public interface IIssuer
    {
        string IssuerName
        {
            get;
            set;
        }
        string IssuerWebSite
        {
            get;
            set;
        }
        string IssuerISIN
        {
            get;
            set;
        }
    }

    public interface IBond
    {
        Double Coupon
        {
            get;
            set;
        }
        Int32 PaymentFrequencyPerYear
        {
            get;
            set;
        }
        Int32 CouponFrequencyPerYear
        {
            get;
            set;
        }
    }
    #endregion Security Interface

    #region Lower Level Interface: IHasHistoricalData, IFiedlData
    // short of a more polymorphic abstract class
    public interface IHasHistoricalData
    {
        HistoricalDataList GetHistoricalData(DateTime startDate, DateTime endDate);
        HistoricalDataList GetHistoricalReturn(DateTime startDate, DateTime endDate);
    }
    public interface IFieldData
    {
        /// <summary>
        /// Data is an untyped Object; the read-only flags and DataType let callers inspect it
        /// before casting.
        /// </summary>
        Object Data { get; set; }

        Boolean IsCollection { get; }
        Boolean IsEnumeration { get; }
        Boolean IsNumeric { get; }
        Type DataType { get; }
        /// <summary>
        /// Returns an IFieldData, so calls can chain; whether this instance changes is left to
        /// implementers.
        /// </summary>
        IFieldData Add(IFieldData fd);
    }
    #endregion Lower Level Interface
}
