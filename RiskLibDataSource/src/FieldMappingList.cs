/*
 * FieldMappingList maps each field to the source field that holds it, such as a regex group name,
 * and FieldMapping holds a single such pair.
 */
using System.Collections.Generic;
using RiskLib;
using System.Xml.Serialization;

namespace RiskLib.DataSource
{
    public class FieldMapping
    {
        public FieldNameEnum    fieldName;
        public string           dataField;

        public FieldMapping(FieldNameEnum field, string mappedField)
        {
            fieldName = field;
            dataField = mappedField;
        }
    }

    public class FieldMappingList : Dictionary<FieldNameEnum, string>
    {
    }
}
