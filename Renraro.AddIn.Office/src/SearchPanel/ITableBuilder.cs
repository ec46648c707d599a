/*
 * Carries the application object, image cache and panel settings a builder works with. It takes
 * item IDs or a feature list as input and exposes Close to end the build.
 */
using System.Collections.Generic;

namespace Renraro.AddIn.Office.SearchPanel
{
    internal interface ITableBuilder
    {
        object OfficeApplication { get; set; }

        ImageCache ImageCache { get; set; }

        SearchPanelSettings SearchPanelSettings { get; set; }

        void SetItemIDs(List<int> ids);

        void SetFeatureList(FeatureList featureListDataSource);

        void Close();
    }
}
