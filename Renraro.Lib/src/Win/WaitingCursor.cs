using System;
using System.Windows.Forms;

namespace Renraro.Win
{
	/// <summary>
	/// Shows the wait cursor until disposed, then puts the previous cursor back.
	/// </summary>
	public class WaitingCursor : IDisposable
	{
		private readonly Cursor _previous;

		public WaitingCursor()
		{
			_previous = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
		}

		public void Dispose()
		{
			Cursor.Current = _previous;
		}
	}
}
