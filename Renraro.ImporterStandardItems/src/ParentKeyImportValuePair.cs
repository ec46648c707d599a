/*
 * Pairs an optional parent path with a key value and renders the pair as one parent|key display
 * string, writing <Root> when there is no parent.
 */
using Renraro.Model.ImporterCommon;

namespace Renraro.ImporterStandardItems
{
    public class ParentKeyImportValuePair
    {
        public ImportValue Parent { get; }
        public ImportValue Key { get; }

        public ParentKeyImportValuePair(ImportValue parent, ImportValue key)
        {
            this.Parent = parent;
            this.Key = key;
        }

        public string ToDisplay(Quotes quotes = Quotes.UseExistingOnImportValue)
        {
            string res = Parent != null
                ? $"{Parent.ToDisplay(Quotes.DontUseSingleQuotes)}|{Key.ToDisplay(Quotes.DontUseSingleQuotes)}"
                : $"<Root>|{Key.ToDisplay(Quotes.DontUseSingleQuotes)}";

            // Both parts are always rendered without their own quotes, so quoting happens only
            // once, around the whole parent|key string, and only for UseExistingOnImportValue.
            if (quotes == Quotes.UseExistingOnImportValue)
            {
                res = "\'" + res + "\'";
            }

            return res;
        }

        public override string ToString()
        {
            string res = ToDisplay(Quotes.UseExistingOnImportValue);
            return res;
        }
    }
}
