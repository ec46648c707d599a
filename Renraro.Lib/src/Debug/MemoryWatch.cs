/*
 * Tracks objects by integer hash through one lazily created instance. Add records a hash with a
 * trace string, Remove moves it into the released set, and Diag lists hashes added since the last
 * MakeBaseLine that have not been removed. Diag and MakeBaseLine force a full garbage collection
 * and wait for finalizers first, so any Remove calls made from finalizers have already run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using System.Diagnostics;
using Renraro;
using System.Windows.Forms;


namespace Renraro.Debug {
	/// <summary>
	/// Holds information about any object registering with it. Useful when debugging.
	/// </summary>
	public class MemoryWatch {
		private static MemoryWatch INSTANCE;
		/// <summary>
		/// Replaced by MakeBaseLine, so hashes added before that call are left out of Diag.
		/// </summary>
		private Dictionary<int, string> hashsInBaseLine;
		private readonly Dictionary<int, string> hashsInMemory;
		private readonly Dictionary<int, string> hashsReleased;
		
		private MemoryWatch () {
			hashsInMemory = new Dictionary<int, string>();
			hashsReleased = new Dictionary<int, string>();
			MakeBaseLine();
		}

		public static MemoryWatch Instance {
			get {
				return INSTANCE ?? (INSTANCE = new MemoryWatch());
			}
		}

		/// <summary>
		/// From the constructor of the object call stuff like Copy.GetCodeBase(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType).
		/// </summary>
		public void Add(int hash, string trace) {
			// Only hashes currently in memory count as duplicates. A hash that was added and
			// removed can be added again, but its second Remove then throws, because it is still
			// in the released set.
			if (hashsInMemory.ContainsKey(hash)) {
				throw new Exception("Can't add the same object twice. This should be called from the constructor please.");
			}
			string ts = trace.ToString();
			hashsInMemory.Add(hash, ts);
			hashsInBaseLine.Add(hash, ts);
		}

		public void Remove(int hash) {
			if (hashsReleased.ContainsKey(hash)) {
				throw new Exception("Object has already been released!");
			}
			if (!hashsInMemory.ContainsKey(hash)) {
				throw new Exception("Object is not known. Was it added from the contructor?");
			}
			if (hashsInBaseLine.ContainsKey(hash)) {
				hashsInBaseLine.Remove(hash);
			}
			// The trace moves with the hash so it stays available after release.
			hashsReleased.Add(hash, hashsInMemory[hash]);
			hashsInMemory.Remove(hash);
		}

		public String Diag() {
			runGarbageCollection();
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<Int32, String> pair in hashsInBaseLine) {
				// Writes the hash as eight hex digits, so hash 255 with trace t becomes
				// 0x000000FF-t.
				sb.AppendLine(string.Format("0x{0:X8}-{1}", pair.Key, pair.Value));
			}
			return sb?.ToString() ?? "";
		}

		public void MakeBaseLine() {
			hashsInBaseLine = new Dictionary<Int32, String>();
			runGarbageCollection();
		}

		private void runGarbageCollection() {
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}
	}
}
