/*
 * Wraps a 16×16, 32-bit image list loaded from the component's embedded resources and maps file
 * extensions to positions in it. An extension is stripped of leading dots and lowercased, then
 * looked up in a fixed table that falls back to one default index. The string indexer resolves
 * through GetImageIndex and then reads the list by position.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace Renraro.Drawing
{
	/// <summary>
	/// Summary description for FileTypeIcons.
	/// </summary>
	[DesignTimeVisible(false)]
	[ToolboxItem(false)]
	[DefaultEvent("Click")]
	[Description(@"This component encapsulates two images of common file types, this allows them to be accessed in any application.")]
	public class FileTypeIcons : Component
	{
		private ImageList images;
		private System.ComponentModel.IContainer components;
		
		public FileTypeIcons(System.ComponentModel.IContainer container)
		{
			// Registering with the container means disposing the container also disposes this
			// component and, through Dispose, its image list.
			container.Add(this);
			this.InitializeComponent();
		}

		public FileTypeIcons()
		{
		    this.InitializeComponent();
		}

		public Image this[int index] => this.ImageList.Images[index];

        public Image this[string fileExtension] => this[GetImageIndex(fileExtension)];

        public static int GetImageIndex(string fileExtension)
		{
            // Example: ".PNG" becomes "png" and maps to 7; a null extension throws here.
            fileExtension = fileExtension.TrimStart(new[] {'.'}).ToLower();

            if (iconMap.TryGetValue(fileExtension, out var iconIndex))
            {
                return iconIndex;
            }
            // 26 is the fallback for any extension not in the table, and no table entry maps to
            // it.
            return 26;
		}
        
		public ImageList ImageList => images;

        protected override void Dispose( bool disposing )
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FileTypeIcons));
            this.images = new ImageList(this.components);
            this.images.ColorDepth = ColorDepth.Depth32Bit;
            this.images.ImageSize = new Size(16, 16);
            this.images.ImageStream = ((ImageListStreamer)(resources.GetObject("images.ImageStream")));
            this.images.TransparentColor = Color.Transparent;
		}

        /// <summary>
        /// Several extensions share an index, for example gif and png both map to 7.
        /// </summary>
        private static readonly Dictionary<string, int> iconMap = new Dictionary<string, int>
        {
            {"exe", 0},
            {"mp3", 1},
            {"wav", 1},
            {"wma", 1},
            {"config", 2},
            {"msc", 3},
            {"dll", 4},
            {"chm", 5},
            {"hlp", 6},
            {"gif", 7},
            {"png", 7},
            {"bmp", 8},
            {"jpg", 9},
            {"msi", 10},
            {"adp", 11},
            {"mdb", 12},
            {"wab", 13},
            {"xls", 14},
            {"eml", 15},
            {"msg", 16},
            {"ppt", 17},
            {"pub", 18},
            {"doc", 19},
            {"rtf", 19},
            {"pdf", 20},
            {"rdp", 21},
            {"js", 22},
            {"jse", 22},
            {"vbs", 23},
            {"vbe", 23},
            {"sql", 24},
            {"txt", 25},
            {"avi", 27},
            {"mpg", 27},
            {"sln", 28},
            {"cs", 29},
            {"csproj", 30},
            {"cpp", 31},
            {"h", 32},
            {"vcproj", 33},
            {"vb", 34},
            {"vbproj", 35},
            {"asp", 36},
            {"aspx", 37},
            {"asax", 38},
            {"htm", 39},
            {"html", 39},
            {"asmx", 40},
            {"xsd", 41},
            {"xml", 42},
            {"zip", 43}
        };
    }
}
