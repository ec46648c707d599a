using System;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

namespace Renraro
{
	/// <summary>
	/// Small actions shared by the libraries and the programs: reading an embedded text resource,
	/// showing an exception.
	/// </summary>
	public static class Do
	{
		/// <summary>
		/// Returns the text of a manifest resource of the given assembly. Without fullName the name is
		/// taken relative to the assembly's default namespace (its AssemblyDefaultNameSpaceAttribute,
		/// else the assembly name).
		/// </summary>
		public static string GetRessource(string name, bool fullName, Assembly assembly)
		{
			string resourceName = name;
			if (!fullName)
			{
				var attribute = (AssemblyDefaultNameSpaceAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyDefaultNameSpaceAttribute));
				string defaultNameSpace = attribute?.DefaultNameSpace;
				if (string.IsNullOrEmpty(defaultNameSpace))
				{
					defaultNameSpace = assembly.GetName().Name;
				}
				resourceName = defaultNameSpace + "." + name;
			}

			using (Stream stream = assembly.GetManifestResourceStream(resourceName))
			{
				if (stream == null)
				{
					throw new MissingManifestResourceException($"The resource '{resourceName}' was not found in '{assembly.GetName().Name}'.");
				}
				using (var reader = new StreamReader(stream, true))
				{
					return reader.ReadToEnd();
				}
			}
		}

		/// <summary>
		/// Shows the exception in a message box: a PUserException with its message only, any other
		/// exception in full.
		/// </summary>
		public static void ShowException(Exception exception)
		{
			string text = exception is PUserException ? exception.Message : exception.ToString();
			MessageBox.Show(text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
