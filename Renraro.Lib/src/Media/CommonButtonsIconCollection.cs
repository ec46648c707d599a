/*
 * Serves the shared button icons from one lazily created collection. The first
 * GetCommonButtonsIcon call loads every icon named in CommonButtonsIcon from the
 * CommonButtonsIconCollection resources, and later calls reuse those images.
 */
namespace Renraro.Media;

public class CommonButtonsIconCollection : BaseImageCollection
{

    /// <summary>
    /// Member names double as resource file names: edit_small loads the first resource starting
    /// with Renraro.Media._Resources.CommonButtonsIconCollection.edit_small., so renaming a member
    /// without renaming its file makes that icon null.
    /// </summary>
    public enum CommonButtonsIcon
    {
        delete,
        delete_small,
        edit,
        edit_small,
        new_large,
        new_small,
        log,
        refresh,
        refresh_small,
        language,
        language_small,
        arrow_left_small,
        arrow_right_small,
        arrow_up_small,
        arrow_down_small,
        editor_cut_small,
        editor_copy_small,
        editor_paste_small,
        editor_delete_small
    }

    private static CommonButtonsIconCollection _instance;
    static CommonButtonsIconCollection instance
    {
        get
        {
            if (_instance == null)
                _instance = new Media.CommonButtonsIconCollection();

            return _instance;
        }
    }

    private CommonButtonsIconCollection()
        : base(typeof(CommonButtonsIcon))
    {

    }

    public static System.Drawing.Image GetCommonButtonsIcon(CommonButtonsIcon commonButtonsIcon)
    {
        var image = instance.GetImageByEnum(commonButtonsIcon);
        return image;
    }
}
