/*
 * Holds one product's values for one date, kept as doubles by field name, with operators that
 * build new records field by field. Both operators copy Date and ProductCode from the left operand
 * and walk only its fields.
 */
using System;
using System.Collections.Generic;

namespace RiskLib
{
    public class HistoricalData
    {
        IProductCode productCode;
        DateTime date;

        Dictionary<FieldNameEnum, double> values = new Dictionary<FieldNameEnum,double>();

        public IProductCode ProductCode
        {
            get { return productCode; }
            set { productCode = value; }
        }

        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        public Dictionary<FieldNameEnum, double> Values
        {
            get { return values; }
            set { values = value; }
        }
        public static HistoricalData operator + (HistoricalData hdata1, HistoricalData hdata2)
        {
            HistoricalData hdata = new HistoricalData();
            hdata.Date = hdata1.Date;
            hdata.ProductCode = hdata1.ProductCode;
            foreach (var field in hdata1.Values.Keys)
            {
                // hdata2 must hold every field of hdata1, or the lookup throws
                // KeyNotFoundException; fields found only in hdata2 are dropped.
                hdata.Values.Add(field, hdata1.Values[field] + hdata2.values[field]);
            }
            return hdata;
        }

        public static HistoricalData operator *(HistoricalData hdata1, double multiplier)
        {
            HistoricalData hdata = new HistoricalData();
            hdata.Date = hdata1.Date;
            hdata.ProductCode = hdata1.ProductCode;
            foreach (var field in hdata1.Values.Keys)
            {
                // Scales each value, so a ClosePrice of 10 times 0.5 gives 5.
                hdata.Values.Add(field, hdata1.Values[field] * multiplier);
            }
            return hdata;
        }
        public override string  ToString()
        {
            // Needs productCode set, since its ProductCode is read here.
            string str = date.ToShortDateString() + " " + productCode.ProductCode;
            foreach (var field in values.Keys)
            {
                str = str + " " + field.ToString() + "=" + values[field];
            }
            return str;
        }

    }

}
