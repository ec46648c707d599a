using System.Collections.Generic;

namespace Renraro.Model
{
    public enum ContentFormat
    {
        Excel,
        Xml
    }

    /// <summary>
    /// What an export of actions writes: the file name, its format and the actions.
    /// </summary>
    public class ExportActionParams
    {
        public string Filename { get; }
        public ContentFormat ContentFormat { get; }
        public List<int> ActionIds { get; }

        public ExportActionParams(string fileName, ContentFormat contentFormat, List<int> actionIds)
        {
            Filename = fileName;
            ContentFormat = contentFormat;
            ActionIds = actionIds;
        }

        public ExportActionParams Clone()
        {
            return new ExportActionParams(Filename, ContentFormat, ActionIds != null ? new List<int>(ActionIds) : null);
        }
    }
}
