/*
 * Named command parameters, set before a command runs and read back for outputs.
 */
namespace Quavazo.Data
{
	public interface IDataParameters 
	{
		object this[string name]{get;set;}
	}
}
