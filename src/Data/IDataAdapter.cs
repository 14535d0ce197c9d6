using System.Data;
namespace Quavazo.Data
{
	/// <summary>
	/// 模式数据操作接口
	/// </summary>
	public interface IDataAdapter
	{
		/// <summary>
		/// Implementations may ignore the setter or return null from the getter.
		/// </summary>
		IDataProvider DataProvider {get;set;}

		/// <summary>
		/// 释放该类
		/// </summary>
		void Dispose();
	}
}
