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
        /// <summary>
        /// The fields both lists hold, each the sum of the two values through IFieldData.Add.
        /// </summary>
        public static FundamentalDataList operator +(FundamentalDataList list1, FundamentalDataList list2) {
            FundamentalDataList sum = new FundamentalDataList();
            foreach (var field in list1.CommonFields(list2))
                sum.Add(field, list1[field].Add(list2[field]));
            return sum;
        }
        /// <summary>
        /// Every numeric field divided by i as a FieldNumeric; the other fields as they are.
        /// </summary>
        public static FundamentalDataList operator /(FundamentalDataList list1, int i)
        {
            FundamentalDataList quotient = new FundamentalDataList();
            foreach (var field in list1.Keys)
                if (list1[field].IsNumeric)
                    quotient.Add(field, (FieldNumeric)(Convert.ToDouble(list1[field].Data) / i));
                else
                    quotient.Add(field, list1[field]);
            return quotient;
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
