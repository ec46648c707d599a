/*
 * Serves the dashboard images through one shared collection, built on the first GetDashboardsImage
 * call, which loads every listed image from the DashboardImageCollection resources.
 */
namespace Renraro.Media;

public class DashboardImageCollection : BaseImageCollection
{

    /// <summary>
    /// Each member name must equal an embedded file name under the DashboardImageCollection prefix,
    /// letter case included, or its image comes back null.
    /// </summary>
    public enum DashboardImageEnum
    {
        DashboardSection,
        DashboardNewLine,
        DashboardWidget,
        LanguageSelect,
        ArrowLeftSmall,
        ArrowRightSmall,
        ReturnToDashboard,
        Reload,
    }

    private static DashboardImageCollection _instance;
    static DashboardImageCollection instance
    {
        get
        {
            if (_instance == null)
                _instance = new Media.DashboardImageCollection();

            return _instance;
        }
    }

    private DashboardImageCollection()
        : base(typeof(DashboardImageEnum))
    {

    }

    public static System.Drawing.Image GetDashboardsImage(DashboardImageEnum dashboardsImageEnum)
    {
        var image = instance.GetImageByEnum(dashboardsImageEnum);
        return image;
    }
}
