/*
 * Keeps a newest-first list of unique search strings, trimmed in Add.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Renraro.AddIn.Office.SearchPanel
{
	[Serializable]
	public class HistoryList
	{
		public HistoryList()
		{
			History = new BindingList<string>();
		}

		private int maxQuantity = 25;

		public void Add(string history)
		{
			// Trims one entry per call, before inserting, so with a cap of 25 the list settles at
			// 26.
			if (maxQuantity > 0 && History.Count > maxQuantity)
			{
				History.RemoveAt(maxQuantity);
			}

			// A repeated string keeps its old position.
			if (!History.Contains(history))
			{
				History.Insert(0, history);
			}
		}

		public void Remove(string history)
		{
			History.Remove(history);
		}

		public void MaxHistory(bool enabled)
		{
			// Zero disables trimming.
			maxQuantity = enabled ? 25 : 0;
		}

		public string Name { get; set; }
		public BindingList<string> History { get; set; }
	}
}
