/*
 * A mutable value type describing one available update: an identifier, an importance, display
 * text, three paths and an install flag, each a plain property over its own field. Because it is a
 * struct, assignment copies it, so setting Install on a copy leaves the original unchanged.
 */
using GarviTo.MediaMaster.Windows;
namespace GarviTo.MediaMaster.UI
{
    public struct UpdateInfo
	{
		private int _ID;
		public int ID {
			get { return _ID; }
			set { _ID = value; }
		}
		private UpdateImportance _Importance;
		public UpdateImportance Importance {
			get { return _Importance; }
			set { _Importance = value; }
		}
		private string _Name;
		public string Name {
			get { return _Name; }
			set { _Name = value; }
		}
		private string _Description;
		public string Description {
			get { return _Description; }
			set { _Description = value; }
		}
		private string _DownloadPath;
		public string DownloadPath {
			get { return _DownloadPath; }
			set { _DownloadPath = value; }
		}
		private string _InstallPath;
		public string InstallPath {
			get { return _InstallPath; }
			set { _InstallPath = value; }
		}
		private string _DescriptionPath;
		public string DescriptionPath {
			get { return _DescriptionPath; }
			set { _DescriptionPath = value; }
		}
		private bool _Install;
		public bool Install {
			get { return _Install; }
			set { _Install = value; }
		}
	}
	
}
