/*
 * Holds find-next state and leaves the searching itself to event handlers. Setting SearchValue
 * resets the position to 1, then raises MoveToFirstMatch and GetMatchingCount. MoveNext and
 * MovePrevious raise their own events and take the index a handler reports by setting Handled and
 * CurrentIndex on the args. Each property setter raises PropertyChanged, so one SearchValue change
 * sends CurrentIndex, MatchingCount and SearchValue notifications in that order.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Renraro.Win {
  public class FindNextBL : IFindNext, INotifyPropertyChanged {
    int currentIndex = 1;
    object searchValue;
    int matchingCount;

    #region Public properties  =======================================================>
    public void MoveNext() {
      CurrentIndex = onMoveToNextMatch();
    }
    public void MovePrevious() {
      CurrentIndex = onMoveToPreviousMatch();
    }

    public object SearchValue {
      get {
        return searchValue;
      }
      // CurrentIndex is set before MatchingCount is refreshed, so a listener reacting to the
      // CurrentIndex notice still sees the old count.
      set {
        searchValue = value;
        CurrentIndex = 1;
        onMoveToFirstMatch();
        MatchingCount = onGetMatchingCount();
        onPropertyChanged("SearchValue");
      }
    }
    public int CurrentIndex {
      get {
        // Reads 0 while nothing matches even though the stored index is at least 1, so the
        // indicator shows "0 of 0".
        if (MatchingCount == 0) {
          return 0;
        }
        else
          return currentIndex;
      }
      set {
        // Clamped to 1 or more; for example, a handler returning 0 or -3 stores 1.
        currentIndex = Math.Max(1, value);
        onPropertyChanged("CurrentIndex");
      }
    }

    public int MatchingCount {
      get {
        return matchingCount;
      }
      set {
        matchingCount = Math.Max(0, value);
        onPropertyChanged("MatchingCount");
      }
    }
    #endregion

    #region Event methods ============================================================>
    public event EventHandler<FindNextArgs> MoveToNextMatch;
    /// <summary>
    /// Handlers get the stored index, not the 0 shown when nothing matches. A move that is
    /// unhandled or has no subscriber falls back to 1.
    /// </summary>
    int onMoveToNextMatch() {
      FindNextArgs e = new FindNextArgs(searchValue, currentIndex);
      if (MoveToNextMatch != null) {
        MoveToNextMatch(this, e);
      }
      if (e.Handled) {
        return e.CurrentIndex;
      }
      else {
        return 1;
      }
    }

    public event EventHandler<FindNextArgs> MoveToPreviousMatch;
    int onMoveToPreviousMatch() {
      FindNextArgs e = new FindNextArgs(searchValue, currentIndex);
      if (MoveToPreviousMatch != null) {
        MoveToPreviousMatch(this, e);
      }
      if (e.Handled) {
        return e.CurrentIndex;
      }
      else {
        return 1;
      }
    }

    public event EventHandler<FindNextArgs> MoveToFirstMatch;
    /// <summary>
    /// The handler's Handled flag and index are not read here, so the position stays at 1.
    /// </summary>
    void onMoveToFirstMatch() {
      if (MoveToFirstMatch != null) {
        MoveToFirstMatch(this, new FindNextArgs(searchValue, currentIndex));
      }
    }

    public event EventHandler<FindNext_GetMatchingCountArgs> GetMatchingCount;
    int onGetMatchingCount() {
      FindNext_GetMatchingCountArgs e = new FindNext_GetMatchingCountArgs(searchValue);
      if (GetMatchingCount != null) {
        GetMatchingCount(this, e);
      }
      if (e.Handled) {
        return e.MatchingCount;
      }
      else {
        return 0;
      }
    }

    void onPropertyChanged(string propertyName) {
      if (PropertyChanged != null)
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    public event PropertyChangedEventHandler PropertyChanged;
    #endregion
  }

  public class FindNextArgs : EventArgs {
    public bool Handled { get; set; }
    public int CurrentIndex { get; set; }
    public object SearchValue { get; private set; }
    public FindNextArgs(object searchValue, int currentIndex) {
      SearchValue = searchValue;
      CurrentIndex = currentIndex;
      Handled = false;
    }
  }

  public class FindNext_GetMatchingCountArgs : EventArgs {
    public bool Handled { get; set; }
    public int MatchingCount { get; set; }
    public object SearchValue { get; private set; }
    public FindNext_GetMatchingCountArgs(object searchValue) {
      SearchValue = searchValue;
      MatchingCount = 0;
      Handled = false;
    }
  }
}
