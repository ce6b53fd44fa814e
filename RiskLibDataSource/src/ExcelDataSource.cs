/*
 * Abstract FileDataSource subclass that adds no members of its own.
 */
#region Using directives

using System.Xml.Serialization;

#endregion

namespace RiskLib.DataSource
{
	public abstract class ExcelDataSource : FileDataSource
	{
	}
}
