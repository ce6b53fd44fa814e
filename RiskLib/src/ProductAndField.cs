/*
 * Collections of fundamental data keyed by product code, plus an int-keyed set of such
 * collections.
 */
using System.Collections.Generic;

namespace RiskLib
{
    public class ProductFundamentalDataList : Dictionary<IProductCode, FundamentalDataList>
    {

        /// <summary>
        /// Keeps exactly this list's products, taking each one's data from list where present and
        /// otherwise from this; products found only in list are dropped.
        /// </summary>
        public ProductFundamentalDataList UpdateList(ProductFundamentalDataList list)
        {
            ProductFundamentalDataList updatedList = new ProductFundamentalDataList();
            foreach (var key in this.Keys)
                if (list.ContainsKey(key))
                    updatedList.Add(key, list[key]);
                else
                    updatedList.Add(key, this[key]);
            return updatedList;
        }

    }


    public class AssetFieldDataListPath : Dictionary<int, ProductFundamentalDataList>
    {
        int maxTime;
        /// <summary>
        /// MaxTime only stores the given value; nothing here checks keys against it.
        /// </summary>
        public AssetFieldDataListPath(int totalTime)
        {
            this.maxTime = totalTime;
        }
        public int MaxTime
        {
            get { return maxTime; }
            set { maxTime = value; }
        }
    }

    public class ProductFieldDataList : Dictionary<IProductCode, FundamentalDataList>
    {
    }
}
