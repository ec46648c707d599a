/*
 * Static helpers that write debug text to files. Write replaces a file, WriteAppend adds to its
 * end, and WriteIDataObject dumps every format of a data object into its own numbered text file in
 * a directory.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;

namespace Renraro.Debug
{
	public sealed class IO
	{
		private IO(){}

		#region File Writers
		public static void Write(string path,string message)
		{
			// FileMode.Create truncates an existing file. Closing the writer also closes the
			// stream.
			FileStream fStream = File.Open(path,FileMode.Create);
			StreamWriter sWrit = new StreamWriter(fStream);
			sWrit.Write(message);
			sWrit.Close();
		}
		public static void WriteAppend(string path, string message)
		{
			// FileMode.Append creates the file if it does not exist.
			FileStream fStream = File.Open(path,FileMode.Append);
			StreamWriter sWrit = new StreamWriter(fStream);
			sWrit.Write(message);
			sWrit.Close();
		}

		#endregion

		#region Write IDataObject Formats
		public static void WriteIDataObject(IDataObject data,string toDirectory)
		{
			Directory.CreateDirectory(toDirectory);
			int N = 1;
			foreach(string format in data.GetFormats())
			{
				object obj = data.GetData(format);
				// The file name carries the index, the format and the data type, e.g. "N1 - Text
				// (System.String).txt". A null object falls through to the last branch, where
				// ToString throws and the error text is written instead.
				string fileName = toDirectory + "\\N" + N++ + " - " + format + " (" + (obj == null ? "null" : obj.GetType().ToString()) + ").txt";
				var fstream = File.Create(fileName);
				try
				{
					if(obj is string)
					{
						Copy.ToStream(obj.ToString(),fstream);
					}
					else if(obj is MemoryStream)
					{
						Copy.ToStream((MemoryStream)obj,fstream);
					}
					else if(obj is string[])
					{
						string[] strings = (string[])obj;
						string data_string = "string[].Length = " + strings.Length;
						// Each element is preceded by a separator line holding its index.
						for(int i=0;i<strings.Length;i++) data_string += "\r\n--System.String[" + i + "]-------------------------------------\r\n" + strings[i];
						Copy.ToStream(data_string,fstream);
					}
					else
					{
						Copy.ToStream(obj.ToString(),fstream);
					}
				}
				catch(Exception ex)
				{
					// The exception text is written into the same file, so every format still
					// yields a file.
					Copy.ToStream("ERROR:\r\n\r\n" + ex.ToString(),fstream);
				}
				finally
				{
					fstream.Close();
				}
			}
		}

		#endregion
	}
}
