/*
 * Gives a fresh FieldNumeric, holding 0, for every field name.
 */
namespace RiskLib
{
    public class Field
    {
        static public IFieldData CreateFieldDataInstance(FieldNameEnum field)
        {
            return new FieldNumeric();

        }
    }
}
