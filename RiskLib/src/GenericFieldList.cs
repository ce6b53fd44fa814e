/*
 * Typed field values behind the IFieldData interface. GenericFieldData<T> keeps one value of type
 * T and exposes it untyped through Data. Each subclass fixes the IsNumeric, IsEnumeration and
 * DataType flags, which the arithmetic in FundamentalDataList tests. GenericFieldList<T> does the
 * same for a List<T> and reports IsCollection true.
 */
using System;
using System.Collections.Generic;

namespace RiskLib
{
    public class FieldInteger : GenericFieldData<int>
    {

        public override bool IsEnumeration
        {
            get { return false; }
        }

        public override bool IsNumeric
        {
            get { return true; }
        }

        public override Type DataType
        {
            get { return typeof(int); }
        }
    }
    public class FieldNumeric : GenericFieldData<double>
    {
        /// <summary>
        /// Wraps a raw double so list arithmetic can store a quotient as field data; for example
        /// (FieldNumeric)2.5 gives Data 2.5 and IsNumeric true.
        /// </summary>
        public static explicit operator FieldNumeric(double v)
        {
            FieldNumeric numeric = new FieldNumeric();
            numeric.data = v;
            return numeric;
        }
        public override bool IsEnumeration
        {
            get {
                return false;
            }
        }

        public override bool IsNumeric
        {
            get { return true; }
        }

        public override Type DataType
        {
            get { return typeof(double); }
        }
    }
    public class FieldString : GenericFieldData<string>
    {

        public override bool IsEnumeration
        {
            get { return false; }
        }

        public override bool IsNumeric
        {
            get { return false; }
        }

        public override Type DataType
        {
            get { return typeof(string); }
        }
    }
    public class FieldDateTime : GenericFieldData<DateTime>
    {

        public override bool IsEnumeration
        {
            get { return false; }
        }

        public override bool IsNumeric
        {
            get { return false; }
        }

        public override Type DataType
        {
            get { return typeof(DateTime); }
        }
    }
    /// <summary>
    /// Reports itself as an enumeration for any T, and as neither numeric nor a collection.
    /// </summary>
    public class FieldEnumeration<T> : GenericFieldData<T>
    {

        public override bool IsEnumeration
        {
            get 
            {
                return true; 
            }
        }

        public override bool IsNumeric
        {
            get { return false; }
        }

        /// <summary>
        /// Gives the runtime type of the stored value, which can be narrower than T when T is a
        /// base type or interface.
        /// </summary>
        public override Type DataType
        {
            get { return this.data.GetType(); }
        }
    }

    abstract public class GenericFieldData<T> : IFieldData
    {
       
        /// <summary>
        /// Starts as default(T), so a fresh FieldNumeric holds 0.
        /// </summary>
        protected T data;

        #region IFieldData Members

        public object Data
        {
            get
            {
                return data;
            }

            set
            {
                // The cast unboxes, so the value must be exactly T: a boxed int put into a
                // FieldNumeric throws InvalidCastException.
                data = (T)value; 
            }
        }

        public bool IsCollection
        {
            get { return false; }
        }

        public override string ToString()
        {
            return data.ToString();
        }

        /// <summary>
        /// Always returns a FieldNumeric. When this field is numeric, both Data values are unboxed
        /// as double and summed, so 2.5 and 1.0 give 3.5; otherwise the result keeps its default 0
        /// and fd is not read.
        /// </summary>
        public IFieldData Add(IFieldData fd)
        {
            FieldNumeric ret = new FieldNumeric();
            if (this.IsNumeric)
                ret.Data = (Double)Data + (Double)fd.Data;
            return ret;
        }

        public abstract bool IsEnumeration { get; }

        public abstract bool IsNumeric { get; }

        public abstract Type DataType { get; }

        #endregion        
    }

    abstract public class GenericFieldList<T> : IFieldData
    {
        protected List<T> data;

        #region IFieldData Members

        public object Data
        {
            get
            {
                return data;
            }

            set
            {
                // Stores the given list object itself, not a copy; anything but a List<T> makes
                // the cast throw.
                data = (List<T>)value; 
            }
        }

        public bool IsCollection
        {
            get { return true; }
        }

        public bool IsEnumeration
        {
            get { return false; }
        }

        public bool IsNumeric
        {
            get { return false; }
        }

        public Type DataType
        {
            get { return typeof(List<T>); }
        }

        public IFieldData Add(IFieldData fd)
        {
            // Not numeric, so the result holds the default 0, as GenericFieldData.Add gives.
            return new FieldNumeric();
        }

        #endregion
    }
}
