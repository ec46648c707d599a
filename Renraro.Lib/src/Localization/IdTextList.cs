/*
 * Keeps ID and text pairs in insertion order, allowing duplicates; because it is enumerable and
 * has an Add method, collection initializer syntax can fill it.
 */
using LOC;
using System.Collections;
using System.Collections.Generic;

namespace Renraro.Localization {
  public class IdTextList : IEnumerable<KeyValuePair<LOC.ID, string>> {
    private readonly List<KeyValuePair<LOC.ID, string>> list = new List<KeyValuePair<ID, string>>();

    public void Add(LOC.ID id, string text) {
      list.Add(new KeyValuePair<ID, string>(id, text));
    }

    public IEnumerator<KeyValuePair<ID, string>> GetEnumerator() {
      return list.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return list.GetEnumerator();
    }
  }
}
