/*
 * Event argument types for file operations. FileEventArgs carries a file name that is fixed when
 * it is built, plus a Handled flag that handlers may set. The other two classes add no members.
 */
using System;
using System.Resources;

namespace GarviTo.MediaMaster.UI
{
	public class FileEventArgs: EventArgs
	{
		#region FileName

		string _FileName;

		public FileEventArgs(string filename)
		{
			_FileName = filename;
		}

		public string FileName
		{
			get
			{
				return _FileName;
			}
		} 

		#endregion

		#region Handled

		bool _Handled;

		public bool Handled
		{
			get
			{
				return _Handled;
			}
			set
			{
				_Handled = value;
			}
		} 

		#endregion
	}

	public class NewDocumentEventArgs : EventArgs
	{
	}

	public class PrintDocumentEventArgs : EventArgs
	{
	}
}
