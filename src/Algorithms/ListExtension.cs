using System.Collections.Generic;

namespace Algorithms
{
	public static class ListExtension
	{
		/// <summary>The lists as one list of lists; a missing list is an empty one.</summary>
		public static List<List<int>> Combine(params List<int>[] lists) {
			List<List<int>> all = new List<List<int>>();
			foreach (List<int> list in lists) all.Add(list ?? new List<int>());
			return all;
		}
	}
}
