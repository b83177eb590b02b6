/*
 * A named set of file extensions for FileBrowser; XAML content adds entries to UsableTypes, and
 * ToString returns the Name.
 */
using System.Collections.Specialized;
using System.Windows.Markup;
namespace GarviTo.MediaMaster.UI
{
    [ContentProperty("UsableTypes")]public class FileBrowserFilter
	{
		private string _Name;
		public string Name {
			get { return _Name; }
			set { _Name = value; }
		}
		private StringCollection _UsableTypes = new StringCollection();
		public StringCollection UsableTypes { get { return _UsableTypes; } }
		public override string ToString() { return Name; }
	}
}
