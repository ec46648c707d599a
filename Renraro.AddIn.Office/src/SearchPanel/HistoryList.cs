/*
 * Keeps a newest-first BindingList of distinct items and drops the oldest when over a limit of 25,
 * while passing false for enableMaxHistory sets the limit to 0 and turns trimming off.
 */
using System;
using System.ComponentModel;

namespace Renraro.AddIn.Office.SearchPanel {

    [Serializable]
    public class HistoryList<T> {
        private int maxQuantity = 25;

        public BindingList<T> History { get; set; } = new BindingList<T>();

        public HistoryList() { }

        public HistoryList(string name, bool enableMaxHistory = true) {
            Name = name;
            maxQuantity = enableMaxHistory ? 25 : 0;
        }

        public string Name { get; set; }

        public void Add(T history) {
            if (history == null) return;
            // Trimming runs before insertion and only above the limit, so with 25 the list holds
            // up to 26 items, and a repeated item keeps its place.
            if (maxQuantity > 0 && History.Count > maxQuantity) {
                History.RemoveAt(maxQuantity); // Remove the last element, because we will insert at the first place
            }
            if (!History.Contains(history)) {
                History.Insert(0, history);
            }
        }

        public void Remove(T history) {
            History.Remove(history);
        }
    }
}
