/*
 * Lazily created singleton image collection for boolean slider icons, keyed by TypeIconEnum.
 * GetTypeIcon passes the enum value to the base class lookup.
 */
using System.Drawing;

namespace Renraro.Media
{
    public class TypeIconCollection : BaseImageCollection
    {
        public enum TypeIconEnum
        {
            BooleanSliderTrue,
            BooleanSliderFalse,
            BooleanSliderNull
        }

        private static TypeIconCollection _instance = null;

        /// <summary>
        /// Private, so instances come only through the instance property.
        /// </summary>
        private TypeIconCollection() : base(typeof(TypeIconCollection.TypeIconEnum))
        {
        }

        /// <summary>
        /// Creates the collection on first access and returns that same instance afterwards.
        /// </summary>
        private static TypeIconCollection instance
        {
            get
            {
                if (_instance == null)
                    _instance = new TypeIconCollection();

                return _instance;
            }
        }

        public static Image GetTypeIcon(TypeIconCollection.TypeIconEnum typeIconEmum)
        {
            var image = instance.GetImageByEnum(typeIconEmum);
            return image;
        }
    }
}
