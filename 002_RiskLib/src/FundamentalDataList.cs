using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RiskLib
{
    /// <summary>
    /// Maps each field name to its typed value for one product. Keys are unique, so a field holds
    /// at most one value.
    /// </summary>
    public class FundamentalDataList : Dictionary<FieldNameEnum, IFieldData>
    {
        public static FundamentalDataList operator +(FundamentalDataList list1, FundamentalDataList list2) {
            throw new NotImplementedException("FundamentalDataList operator+ NotImplemented");
        }
        public static FundamentalDataList operator /(FundamentalDataList list1, int i)
        {
            throw new NotImplementedException("FundamentalDataList operator+ NotImplemented");
        }

        /// <summary>
        /// Returns the fields both lists hold, in this list's key order. Empty if either list is
        /// empty.
        /// </summary>
        public List<FieldNameEnum> CommonFields(FundamentalDataList theOtherList)
        {
            List<FieldNameEnum> commonFields = new List<FieldNameEnum>();
            foreach (var key in this.Keys)
                if (theOtherList.ContainsKey(key))
                    commonFields.Add(key);
            return commonFields;
        }
    }

   
}
