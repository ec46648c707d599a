/*
 * Serves the company images from the CompanyImageCollection resources. All of them load on the
 * first GetCompanyImage call into one shared instance that later calls reuse, and a member with no
 * matching resource returns null.
 */
namespace Renraro.Media;

public class CompanyImageCollection : BaseImageCollection
{

    public enum CompanyImageEnum
    {
        CompanySettings,
        InsertTag
    }

    private static CompanyImageCollection _instance;
    static CompanyImageCollection instance
    {
        get
        {
            if (_instance == null)
                _instance = new Media.CompanyImageCollection();

            return _instance;
        }
    }

    private CompanyImageCollection()
        : base(typeof(CompanyImageEnum))
    {

    }

    public static System.Drawing.Image GetCompanyImage(CompanyImageEnum companyImageEnum)
    {
        var image = instance.GetImageByEnum(companyImageEnum);
        return image;
    }
}
