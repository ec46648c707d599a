/*
 * Serves the organization and user status images. The first GetOrganizationImage call builds one
 * shared collection from the OrganizationImageCollection resources, and every later call reads
 * from it.
 */
namespace Renraro.Media;

public class OrganizationImageCollection : BaseImageCollection
{

    /// <summary>
    /// Names such as User_Inactive are matched as written against resource file names, so a member
    /// with no file of that exact name yields null.
    /// </summary>
    public enum OrganizationImageEnum
    {
        Organization,
        Organization_Inactive,
        User,
        UserPending,
        User_Inactive,
        UserActivated,
        User_ActivationFailed,
        WelcomeEmail,
        ResetPasswordEmail
    }

    private static OrganizationImageCollection _instance;
    static OrganizationImageCollection instance
    {
        get
        {
            if (_instance == null)
                _instance = new Media.OrganizationImageCollection();

            return _instance;
        }
    }

    private OrganizationImageCollection()
        : base(typeof(OrganizationImageEnum))
    {

    }

    public static System.Drawing.Image GetOrganizationImage(OrganizationImageEnum organizationImageEnum)
    {
        var image = instance.GetImageByEnum(organizationImageEnum);
        return image;
    }
}
