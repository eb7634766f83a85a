/*
 * Reads and writes a Windows INI-format file through the Unicode kernel32 profile functions, using
 * the file path fixed at construction. Section names, the key names of one section, and single
 * values are read into space-filled buffers of fixed size. The text is then cut at the null
 * characters the API writes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace OLB_Center.WPF.Model.Signup
{
	internal class INIFileHandler
	{
		private string sDatFile;

		[DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		private static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpReturnString, int nSize, string lpFilename);

		[DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", CharSet = CharSet.Unicode, SetLastError = true, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
		private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);

		public INIFileHandler(string sDatFileNew)
		{
			sDatFile = sDatFileNew;
		}

		public List<string> GetCategories()
		{
			string lpReturnString = new string(' ', 65536);
			GetPrivateProfileString(null, null, null, lpReturnString, 65536, sDatFile);
			List<string> list = new List<string>(lpReturnString.Split('\0'));
			// The API ends the list with two nulls and leaves the rest of the buffer as spaces.
			// For example, "A\0B\0\0   " splits into A, B, an empty item and the spaces, and the
			// last two items are removed.
			list.RemoveRange(list.Count - 2, 2);
			return list;
		}

		public List<string> GetKeys(string sCategory)
		{
			string lpReturnString = new string(' ', 32768);
			GetPrivateProfileString(sCategory, null, null, lpReturnString, 32768, sDatFile);
			List<string> list = new List<string>(lpReturnString.Split('\0'));
			list.RemoveRange(list.Count - 2, 2);
			return list;
		}

		public string GetDatFileString(string sCategory, string sKey, string sDefaultValue)
		{
			string lpReturnString = new string(' ', 1024);
			GetPrivateProfileString(sCategory, sKey, sDefaultValue, lpReturnString, 1024, sDatFile);
			string[] array = lpReturnString.Split('\0');
			// Only the text before the first null is kept. The API returns the default when the
			// key is missing and shortens values that do not fit in the buffer.
			return array[0];
		}

		public void SetDatFileString(string sCategory, string sKey, string sValue)
		{
			// Writes the value to the key, creating the file, section or key as needed.
			WritePrivateProfileString(sCategory, sKey, sValue, sDatFile);
		}
	}
}
