/*
 * Loads one image per member of an enum from resources embedded in this assembly and serves them
 * by enum value. A derived class passes its enum type to the constructor. For each member name,
 * the constructor finds the first resource called Renraro.Media._Resources.<derived class
 * name>.<member>.<extension>, copies it into a Bitmap and stores it under the member name. Members
 * with no matching resource get no entry, so their lookups return null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;

namespace Renraro.Media;

public abstract class BaseImageCollection
{
    Type type;
    /// <summary>
    /// loadImagesFromAssemby replaces this with a dictionary using the default, case-sensitive
    /// comparer, so keys must match the enum names exactly.
    /// </summary>
    Dictionary<string, Image> imageDictionary = new Dictionary<string, Image>(StringComparer.CurrentCultureIgnoreCase);
    static string resourcePath = "Renraro.Media._Resources";

    public BaseImageCollection(Type type)
    {
        loadImagesFromAssemby(type);
    }

    private void loadImagesFromAssemby(Type type)
    {
        this.type = type;


        var allEnumValues = this.getAllEnumValues();

        string className = GetType().Name;
        // GetResourcePath builds from the static field, not this local, giving for example
        // Renraro.Media._Resources.CompanyImageCollection.
        var resourcePath = GetResourcePath(className);

        Assembly assembly = Assembly.GetExecutingAssembly();
        imageDictionary = new Dictionary<string, Image>();
        foreach (var imageName in allEnumValues)
        {

            // The trailing dot keeps delete from matching delete_small.png. When nothing matches,
            // streamName is null and GetManifestResourceStream throws ArgumentNullException, which
            // the catch below swallows, leaving that member without an image.
            string streamName = assembly.GetManifestResourceNames().FirstOrDefault(n => n.StartsWith($"{resourcePath}.{imageName}."));
            try
            {
                using (var imageStream = assembly.GetManifestResourceStream(streamName))
                using (var streamBitmap = new Bitmap(imageStream))
                {
                    // A Bitmap built from a stream needs that stream kept open, so the copy is
                    // what lets both using blocks dispose their objects.
                    Bitmap bmp = new Bitmap(streamBitmap);
                    imageDictionary.Add(imageName, bmp);
                }
            }
            catch (ArgumentNullException) { }
        }
    }

    /// <summary>
    /// Enum.ToString gives the member name, which is the dictionary key.
    /// </summary>
    public Image GetImageByEnum(Enum imageEnum)
    {
        var imageName = $"{imageEnum}";
        return getImageByName(imageName);
    }

    public static string GetResourcePath(string className)
    {
        return resourcePath + "." + className;
    }


    protected string[] getAllEnumValues()
    {
        var allEnumValues = Enum.GetNames(type);
        return allEnumValues;
    }

    protected Image getImageByName(string imageName)
    {
        if (!imageDictionary.ContainsKey(imageName))
        {
            return null;
        }
        else
        {
            return imageDictionary[imageName];
        }
    }
}
