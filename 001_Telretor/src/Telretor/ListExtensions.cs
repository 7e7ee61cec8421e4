using System.Collections.Generic;

namespace Telretor
{
	public static class ListExtensions
	{
		/// <summary>
		/// One element picked at random; the list must not be empty.
		/// </summary>
		public static T Random<T> (this List<T> list)
		{
			return list [Math.Random (0, list.Count - 1)];
		}
	}
}
