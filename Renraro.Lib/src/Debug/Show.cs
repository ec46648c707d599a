using System;
using System.IO;
using System.Text;
using System.Data;
using System.Reflection;
using System.Windows.Forms;

using Renraro;
using Renraro.Collections;

namespace Renraro.Debug {
	[System.Reflection.Obfuscation(Feature="proxy", ApplyToMembers=true)]
	public sealed class Show {
		/// <summary>
		/// Private constructor: the class is used only through its static members.
		/// </summary>
		private Show() {}

		public static void Data(Object data) {
			DataGrid.Show(data);
		}

		public static void Data(object data, bool asDialog) {
			DataGrid.Show(data, asDialog);
		}

		public static void DataVersions(object data)
		{
			DataGridVersions.Show(data);
		}

		public static void DataVersions(object data, bool asDialog)
		{
			DataGridVersions.Show(data, asDialog);
		}

        public static void DataVersions(object data, bool useTemporaryStorage, string caption)
        {
            DataGridVersions.Show(data, useTemporaryStorage, caption);
        }

		/// <summary>
		/// Shows a string in a window.
		/// </summary>
		public static void Text(String text) {
			Text(text, false);
		}
		public static void Text(String text, bool fixedWidthFont) {
			Text(text, fixedWidthFont, false);
		}
		/// <summary>
		/// Always modal; returns only after the window is closed.
		/// </summary>
		public static void Text(String text,  bool fixedWidthFont, bool wordWrap) {
			Text t = new Text();
			t.TextValue = text;
			t.SetFontStyle(fixedWidthFont);
			t.WordWrap = wordWrap;
			t.ShowDialog();
		}

		/// <summary>
		/// Shows all the properties of an object you may want/need to access inside visual studio.
		/// </summary>
		public static void PropertyGrid(Object obj, bool asDialog) {
			Renraro.Debug.PropertyGrid pGridForm = new Renraro.Debug.PropertyGrid();
			pGridForm.PropGridObject = obj;
			// A modeless window returns at once and stays open until the user closes it.
			if (asDialog) pGridForm.ShowDialog();
			else          pGridForm.Show();
		}

		/// <summary>
		/// Mostly used to debug what's in clipboard.
		/// </summary>
		public static void IDataObject(System.Windows.Forms.IDataObject iDataObject) {
			Data(Renraro.Debug.Get.IDataObjectFormats(iDataObject));
		}
		public static void IDataObject(System.Windows.Forms.IDataObject iDataObject, bool asDialog) {
			Data(Renraro.Debug.Get.IDataObjectFormats(iDataObject), asDialog);
		}

		/// <summary>
		/// Shows the content of an Stream as text.
		/// </summary>
		public static void Stream(Stream stream) {
			// Rewinds first so the whole stream is shown, which needs a seekable stream. The bytes
			// are decoded as UTF-8.
			stream.Position = 0;
			String str = Encoding.UTF8.GetString(Renraro.Copy.ToBytes(stream));
			Text(str, true);
		}

		public static void RessourceInfoAsText() {
			// Refers to the assembly that called this method, so the listed resources belong to
			// the caller, not to this library.
			Assembly asm = Assembly.GetCallingAssembly();
			String str = "Name: " + asm.GetName().Name;
			String resourceStr = "";
			foreach (String res in asm.GetManifestResourceNames()) {
				resourceStr = resourceStr + "\r\n" + res;
			}
			str = str + "\r\n\r\nResources: " + resourceStr;
			Text(str, true);
		}
		
		public static void RessourceInfoInGrid() {
			Data(Get.Ressources(Assembly.GetCallingAssembly()), true);
		}

		/// <summary>
		/// Shows both the grid (bottom) and the property grid (left) with this object in a Mix-window.
		/// </summary>
		public static void MixView(Object dataSource, bool asDialog) {
			// The same object feeds the grid, the property grid and the text. A null source throws
			// here on ToString.
			MixView(dataSource, dataSource, dataSource.ToString(), asDialog);
		}
		public static void MixView(Object dataSource) {
			MixView(dataSource, false);
		}
		
		public static void MixView(object gridDataSource, object propertyObject, string text, bool asDialog) {
			Mix mix = new Mix();
			mix.GridDataSource = gridDataSource;  
			mix.PropGridObject = propertyObject;  
			mix.TextValue      = text;
			if (asDialog) mix.ShowDialog();
			else          mix.Show();
		}
		public static void MixView(object gridDataSource, object propertyObject, string text) {
			MixView(gridDataSource, propertyObject, text, false);
		}

		/// <summary>
		/// Allows you to temporary add shows on a NameObjectCollection named 'textForms'
		/// </summary>
		public static TextWindowClass TextWindow = new TextWindowClass();

		/// <summary>
		/// Shows all events likes 'MoseMove' on an object. Click Start. And close the window again to end the spying.
		/// </summary>
		public static void EventsOn(Object any) {
			new EventSpy().ShowEventsOn(any);
		}

		public class TextWindowClass {
			/// <summary>
			/// Static, so every TextWindowClass instance shares the same named windows.
			/// </summary>
			public static NameObjectCollection textForms = new NameObjectCollection();
			
			public TextWindowClass() {}

			/// <summary>
			/// Creates, or allowes to adress an existing Text window with a specified name.
			/// </summary>
			public Text this[string windowName] {
				get {
					return this[windowName, false];
				}
			}
			
			/// <summary>
			/// Creates, or allowes to adress an existing Text window with a specified name. (optional font type)
			/// </summary>
			public Text this[string windowName, bool fixedWidthFont] {
				get {
					// An existing name reuses its window. The font choice only applies when the
					// window is first created.
					Text text = textForms[windowName] as Text;
					if (text == null || text.IsDisposed) {
						text = new Text();
						text.FormCaption = windowName;
						text.SetFontStyle(fixedWidthFont);
						textForms[windowName] = text;
						// Shown modeless so callers can keep writing to it while it stays open.
						text.Show();
					}
					return text;
				}
			}
		}
	}
}
