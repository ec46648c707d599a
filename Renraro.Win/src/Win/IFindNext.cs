/*
 * Contract for a find-next navigator. It steps through matches, tracks the search value, current
 * index and match count, and raises events to move to matches and to request the count.
 */
using System;
using System.ComponentModel;

namespace Renraro.Win
{
    public interface IFindNext : INotifyPropertyChanged
    {
        void MoveNext();
        void MovePrevious();

        object SearchValue { get; set; }
        int CurrentIndex { get; set; }
        int MatchingCount { get; set; }
        event EventHandler<FindNextArgs> MoveToNextMatch;
        event EventHandler<FindNextArgs> MoveToPreviousMatch;
        event EventHandler<FindNextArgs> MoveToFirstMatch;
        event EventHandler<FindNext_GetMatchingCountArgs> GetMatchingCount;
    }
}
