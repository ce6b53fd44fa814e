/*
 * Products and product codes identified by a code string. SimpleProductCode stores one string and
 * returns it for every code type. AbstractProduct holds an IProductCode plus lists of fundamental
 * and historical field names, and defers its code, display and ordering to that code object.
 * SimpleProduct is the concrete form built from a code string.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RiskLib
{
    public class SimpleProductCode : IProductCode
    {
        string productCode;
        public SimpleProductCode(string code)
        {
            productCode = code;
        }

        public string ProductCode
        {
            get { return productCode; }
            set { productCode = value; }
        }

        #region IProductCode Members
        public string GetProductCode(ProductCodeTypeEnum codeType)
        {
            return productCode;
        }
        #endregion


        #region IProductCode Members

        public override string ToString()
        {
            return productCode.ToString();
        }

        /// <summary>
        /// Orders by a culture-aware comparison of ToString text; a null obj throws.
        /// </summary>
        public int CompareTo(Object obj)
        {
            return this.ToString().CompareTo(obj.ToString());
        }

        #endregion
    }

    public abstract class AbstractProduct : IProduct
    {
        protected IProductCode productCode;
        /// <summary>
        /// Chains to the three-argument constructor with empty lists, so only the default field
        /// names remain.
        /// </summary>
        public AbstractProduct(IProductCode code)
            : this(code, new List<FieldNameEnum>(), new List<FieldNameEnum>())
        {
        }

        /// <summary>
        /// Field initializers run before the constructor body, so these defaults come first and the
        /// caller's fields are appended after them.
        /// </summary>
        protected List<FieldNameEnum> fundamentalFields = new List<FieldNameEnum> {
                        FieldNameEnum.EnglishName,
                        FieldNameEnum.Currency,
                        FieldNameEnum.ChineseName
                        };

        protected List<FieldNameEnum> historicalFields = new List<FieldNameEnum> {
                        FieldNameEnum.OpenPrice,
                        FieldNameEnum.HighPrice,
                        FieldNameEnum.LowPrice,
                        FieldNameEnum.ClosePrice,
                        FieldNameEnum.DailyChange,
                        FieldNameEnum.Volume
                        };

        protected FundamentalDataList fundamentalData = new FundamentalDataList(); 

        public AbstractProduct(IProductCode code, List<FieldNameEnum> fundamentalFieldList, List<FieldNameEnum> historicalFieldList)
        {
            productCode = code;
            // Appends without removing duplicates, so passing Currency leaves Currency in the list
            // twice.
            fundamentalFields.AddRange(fundamentalFieldList);
            historicalFields.AddRange(historicalFieldList);
        }

        public string ProductCode
        {
            get { return productCode.ProductCode; }
            // Writes through to the code object, so every holder of the same IProductCode sees the
            // new code.
            set { productCode.ProductCode = value; }
        }

        #region IProduct Members
        public string GetProductCode(ProductCodeTypeEnum codeType)
        {
            return productCode.GetProductCode(codeType); 
        }

        public List<FieldNameEnum> FundamentalFields
        {
            get { return fundamentalFields; }
            set { fundamentalFields = value; }
        }

        public List<FieldNameEnum> HistoricalFields
        {
            get { return historicalFields; }
            set { historicalFields = value; }
        }
        #endregion
        #region IProductCode Members

        public override string ToString()
        {
            return productCode.ToString();
        }

        public int CompareTo(Object obj)
        {
            return this.ToString().CompareTo(obj.ToString());
        }

        #endregion


    }

    [Serializable]
    public class SimpleProduct : AbstractProduct
    {
        /// <summary>
        /// Wraps the string in a SimpleProductCode.
        /// </summary>
        public SimpleProduct(string code) : this(new SimpleProductCode(code)) { }
        public SimpleProduct(IProductCode code) : base(code) { }
    }
}
