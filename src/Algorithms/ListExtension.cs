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

		static readonly System.Random random = new System.Random();

		/// <summary>Puts the list in a random order, in place.</summary>
		public static void Shuffle<T>(this List<T> list) {
			for (int i = list.Count - 1; i > 0; --i) {
				int j = random.Next(i + 1);
				T t = list[i];
				list[i] = list[j];
				list[j] = t;
			}
		}
	}
}
