using System.Collections.Generic;

namespace BrivaVik
{
	/// <summary>
	/// 읽기전용 리스트
	/// </summary>
	public class ReadonlyList<T> : List<T>, IReadonlyList<T>
	{
		/// <summary>
		/// Starts as an empty list with the default List&lt;T&gt; capacity.
		/// </summary>
		public ReadonlyList() :
			base()
		{ }
	}
}
