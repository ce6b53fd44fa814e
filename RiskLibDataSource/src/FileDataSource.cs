/*
 * Adds no members; it only passes construction on to the data source base.
 */
using RiskLib;

namespace RiskLib.DataSource
{
    public abstract class FileDataSource : AbstractDataSource
    {
        protected FileDataSource() : base() 
        {
        }
    }
}
