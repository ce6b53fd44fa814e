/*
 * Holds date-keyed price histories per product and keeps them aligned. HistoricalDataList sorts
 * one product's records by date and supports merging, scaling, date-range slicing and conversion
 * to log returns. CommonHistoricalDataList groups such lists by product code around a base list
 * and trims every list to the dates they all share.
 */
using System;
using System.Collections.Generic;

namespace RiskLib
{
    public class CommonHistoricalDataList : Dictionary<IProductCode, HistoricalDataList>
    {
        IProductCode baseListProductCode;

        public HistoricalDataList BaseList
        {
            get { return this[baseListProductCode]; }
        }

        /// <summary>
        /// Uses base.Add because the aligning Add reads BaseList, which needs baseListProductCode,
        /// still null here.
        /// </summary>
        public CommonHistoricalDataList(HistoricalDataList baseList)
        {
            base.Add(baseList.ProductCode, baseList);
            baseListProductCode = baseList.ProductCode;
        }

        /// <summary>
        /// Ignores key and files the list under value.ProductCode through the aligning Add.
        /// </summary>
        public new void Add(IProductCode key, HistoricalDataList value)
        {
            this.Add(value);
        }

        /// <summary>
        /// Keeps every chain on the same dates. The new list takes only the base dates it holds,
        /// and base dates it lacks are removed from every chain, including the base. With base
        /// dates 1,2,3 and new dates 2,3,4, every chain ends with 2,3, and date 4 is dropped. A
        /// product code already present throws ArgumentException.
        /// </summary>
        public void Add(HistoricalDataList hdList)
        {            
            List<DateTime> missingDates = new List<DateTime>();
            HistoricalDataList new_hdlist = new HistoricalDataList(hdList.ProductCode);

            foreach (var date in BaseList.Keys)
            {
                if (hdList.ContainsKey(date))
                    new_hdlist.Add(date, hdList[date]);
                else
                    missingDates.Add(date);
            }
            foreach (var chain in this.Values)
            {
                foreach (var date in missingDates)
                {
                    if (chain.ContainsKey(date))
                        chain.Remove(date);
                }
            }
            base.Add(new_hdlist.ProductCode, new_hdlist);
        }
    }

    public class DailyClosingList : SortedDictionary<IProductCode, HistoricalData>
    {
        public DateTime Date;
    }

    public class HistoricalDataList : SortedDictionary<DateTime, HistoricalData>
    {
        IProductCode productCode;

        
        public HistoricalDataList() : this(new SimpleProductCode("Default")) { } 

        public HistoricalDataList(IProductCode code)
        {
            productCode = code;
        }

        /// <summary>
        /// Builds the union of both date sets. Records on shared dates are summed field by field,
        /// and the result carries hdList1's product code.
        /// </summary>
        public static HistoricalDataList operator +(HistoricalDataList hdList1, HistoricalDataList hdList2)
        {
            HistoricalDataList hdListNew = new HistoricalDataList(hdList1.ProductCode);
            foreach (DateTime date in hdList1.Keys)
            {
                if (hdList2.ContainsKey(date))
                    hdListNew.Add(date, hdList1[date] + hdList2[date]);
                else
                    hdListNew.Add(date, hdList1[date]);
            }
            foreach (DateTime date in hdList2.Keys)
            {
                if (!hdList1.ContainsKey(date))
                    hdListNew.Add(date, hdList2[date]);
            }
            return hdListNew;
        }

        /// <summary>
        /// Keys each scaled record by its own Date rather than by its list key.
        /// </summary>
        public static HistoricalDataList operator *(HistoricalDataList hdList, Double multiplier)
        {
            HistoricalDataList hdListNew = new HistoricalDataList(hdList.ProductCode);
            foreach (HistoricalData hdata in hdList.Values)
            {
                hdListNew.Add(hdata.Date, hdata * multiplier);
            }
            return hdListNew;
        }

        public IProductCode ProductCode
        {
            get { return productCode; }
            set { productCode = value; }
        }

        public new void Add(DateTime key, HistoricalData value)
        {
            base.Add(key, value);
        }

        /// <summary>
        /// Inclusive at both ends and tested on each record's Date; the result shares the record
        /// objects.
        /// </summary>
        public HistoricalDataList GetHistoricalData(DateTime startDate, DateTime endDate)
        {
            HistoricalDataList ret = new HistoricalDataList(productCode);
            foreach(HistoricalData hdata in this.Values)
            {
                if (hdata.Date >= startDate && hdata.Date <= endDate)
                    ret.Add(hdata.Date, hdata);
            }
            return ret;
        }
        /// <summary>
        /// Computes log returns in date order: each record with a nonzero field value gets ln(value
        /// / previous kept value) under DailyReturn. Records that lack the field or hold 0 are
        /// skipped and do not become prev, so closes 100, 0, 110 give one return, ln(1.1) ≈ 0.0953,
        /// on the third date. The first record only seeds prev.
        /// </summary>
        public HistoricalDataList ConvertToHistoricalReturn(FieldNameEnum field)
        {
            HistoricalDataList ret = new HistoricalDataList(productCode);
            ret.productCode = this.productCode;
            System.Collections.Generic.IEnumerator<RiskLib.HistoricalData> iterator = this.Values.GetEnumerator();
            iterator.MoveNext();
            HistoricalData prev = iterator.Current;

            while (iterator.MoveNext())
            {
                HistoricalData current = iterator.Current;
                if (current.Values.ContainsKey(field) && current.Values[field]!=0)
                {
                    HistoricalData dailyReturn = new HistoricalData();
                    dailyReturn.Date = current.Date;
                    dailyReturn.ProductCode = current.ProductCode;
                    dailyReturn.Values.Add(FieldNameEnum.DailyReturn, Math.Log(current.Values[field] / prev.Values[field]));
                    ret.Add(current.Date, dailyReturn);
                    prev = current;
                }
            }
            return ret;
        }

        /// <summary>
        /// Writes the values in date order from index 0. Every record must hold the field, and the
        /// array must have at least Count slots, or the copy throws.
        /// </summary>
        public void CopyTo(FieldNameEnum field, double [] array)
        {
            List<Double> valueList = new List<double>();
            foreach(HistoricalData hdata in this.Values)
            {
                valueList.Add(hdata.Values[field]);                
            }
            valueList.CopyTo(array);
        }


    }
}
