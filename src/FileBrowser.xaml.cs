/*
 * A WPF file-picking control that lists a folder's subfolders and the files the selected filter
 * allows, draws a breadcrumb address bar, and raises accept and cancel events. Navigate clears
 * both lists and reads the folder's entries on the UI thread. It then starts a background thread
 * that passes each entry to AddFile. AddFile filters the entry with ShowFile and queues list items
 * to the dispatcher, recording each queued operation in activeOperations so Stop can abort pending
 * ones along with the threads. The progress bar and the address bar's single action button
 * (Refresh, Stop, Go) share state: Navigate sets Stop, and the last entry or Stop sets Refresh
 * back. Icons load when an item first becomes visible, and tooltips load on first opening.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Input;
using GarviTo.MediaMaster.Windows;
using System.Windows.Markup;
namespace GarviTo.MediaMaster.UI
{
    [ContentProperty("Filters")]public partial class FileBrowser : IOrbMenu
	{
		/// <summary>
		/// The three modes share one button, each with its own image, and the current mode's image
		/// is the one faded in.
		/// </summary>
		private enum ActionButtonMode { Refresh, Stop, Go }
		private ActionButtonMode _ActionMode;
		private ActionButtonMode ActionMode {
			get { return _ActionMode; }
			// The setter fades out the old mode's image and fades in the new one; setting the same
			// mode runs both on one image, with the fade-in begun last.
			set {
				ActionButtonMode old = _ActionMode;
				_ActionMode = value;
				switch(old) {
					case ActionButtonMode.Refresh: AnimateOpacity(imageAddressbarActionButtonRefresh, false); break;
					case ActionButtonMode.Stop: AnimateOpacity(imageAddressbarActionButtonStop, false); break;
					case ActionButtonMode.Go: AnimateOpacity(imageAddressbarActionButtonGo, false); break;
				}
				switch(value) {
					case ActionButtonMode.Refresh: AnimateOpacity(imageAddressbarActionButtonRefresh, true); break;
					case ActionButtonMode.Stop: AnimateOpacity(imageAddressbarActionButtonStop, true); break;
					case ActionButtonMode.Go: AnimateOpacity(imageAddressbarActionButtonGo, true); break;
				}
			}
		}
		/// <summary>
		/// Fades target over half a second, from 0 to 1 when fadeIn is true and from 1 to 0 otherwise,
		/// always starting from the end value rather than the current opacity.
		/// </summary>
		private void AnimateOpacity(UIElement target, bool fadeIn) {
			Storyboard sb = new Storyboard();
			DoubleAnimation da = new DoubleAnimation() {
				From = fadeIn ? 0 : 1,
				To = fadeIn ? 1 : 0,
				Duration = new Duration(TimeSpan.FromSeconds(0.5))
			};
			Storyboard.SetTarget(da, target);
			Storyboard.SetTargetProperty(da, new PropertyPath(UIElement.OpacityProperty));
			sb.Children.Add(da);
			sb.Begin(this);
		}
		/// <summary>
		/// Filled from XAML content through the ContentProperty attribute; the filter combo box
		/// lists these objects.
		/// </summary>
		private List<FileBrowserFilter> _Filters = new List<FileBrowserFilter>();
		public List<FileBrowserFilter> Filters { get { return _Filters; } }
		public FileBrowser()
		{
			InitializeComponent();
			// The combo box lists this same List instance, so its selected index maps straight
			// into Filters, which SelectedFilter relies on.
			FileType.ItemsSource = Filters;
		}
		
		/// <summary>
		/// Listing threads started by Navigate; Stop aborts the live ones and empties the list.
		/// </summary>
		internal List<Thread> threads = new List<Thread>();
		/// <summary>
		/// Dispatcher operations queued by AddFile and handed to each FileToolTip; every read or
		/// write locks on the list itself.
		/// </summary>
		internal List<System.Windows.Threading.DispatcherOperation> activeOperations = new List<System.Windows.Threading.DispatcherOperation>();
		/// <summary>
		/// The folder shown before any navigation; Navigate changes it only after its listing
		/// thread has started.
		/// </summary>
		private string _CurrentDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
		
		public FileBrowserFilter SelectedFilter {
			// With no selection the index is -1 and the list indexer throws; setting a filter not
			// in Filters makes IndexOf give -1, which clears the selection.
			get { return Filters[FileType.SelectedIndex]; }
			set { FileType.SelectedIndex = Filters.IndexOf(value); }
		}
		private FileBrowserType _Type;
		public FileBrowserType Type {
			get { return _Type; }
			// The accept button's text is the enum value's name.
			set { _Type = value; AcceptButton.Content = value.ToString(); }
		}
		public event EventHandler CancelButtonPressed;
		/// <summary>
		/// Raised when a file is accepted; SelectedFile is its full path.
		/// </summary>
		public event EventHandler AcceptButtonPressed;
		/// <summary>
		/// The name in FileNameBox within the current folder
		/// </summary>
		public string SelectedFile { get { return Path.Combine(CurrentDirectory, FileNameBox.Text); } }
		/// <summary>
		/// Forwards the click and its routed args to CancelButtonPressed subscribers.
		/// </summary>
		private void CancelButton_Click(object sender, RoutedEventArgs e) {
			CancelButtonPressed(this, e);
		}
		
		
		/// <summary>
		/// Returns false on any failure, including a missing folder, after the list has already
		/// been cleared; the list then holds one disabled line that says so.
		/// </summary>
		public bool Navigate(string path) {
			try {
				// Stopping first keeps threads and queued additions from an earlier listing from
				// adding entries to the freshly cleared lists.
				Stop();
				addressTextBox.Visibility = Visibility.Hidden;
				FileNameBox.Items.Clear();
				listView.Items.Clear();
				// An unreadable or missing folder throws here, before any thread starts, and the
				// catch below handles it.
				FileSystemInfo[] files = FileData.GetFilesAndFolders(path);
				// The maximum counts every entry, including those ShowFile will drop, because
				// AddFile reports progress for each index.
				progressBar.Maximum = files.Length;
				progressBar.Value = 0;
				AnimateOpacity(progressBar, true);
				ActionMode = ActionButtonMode.Stop;
				// An empty folder has no entry whose addition ends the listing, so it ends here.
				if(files.Length == 0) Stop();
				// The listing thread cannot read the combo box, so the filter is taken here.
				listedTypes = SelectedFilter.UsableTypes;
				// The thread only filters and queues work; every change to controls happens in
				// dispatched callbacks.
				Thread thread = new Thread(()=>{
					for(int x = 0; x < files.Length; x++) {
						AddFile(files[x], x);
					}
				});
				thread.Name = "FileBrowsersThread";
				// Registered so Stop can abort it.
				threads.Add(thread);
				addressBarIcon.Source = FileData.Extract(path, IconSize.Small);
				thread.Start();
				// Set only after the thread starts, so a failure earlier in this method leaves the
				// previous folder as current.
				_CurrentDirectory = path;
				string item = path;
				addressBarAddressSection.Children.Clear();
				// Breadcrumbs are built from the current folder upward, each one inserted at index
				// 0, so C:\A\B yields C:\, A, B from left to right after three passes.
				while(true) {
					StackPanel p = new StackPanel(){Orientation = Orientation.Horizontal};
					// The label ignores hit testing so clicks reach the enclosing button.
					p.Children.Add(new TextBlock(){Text = FileData.FileDisplayName(item, false), IsHitTestVisible = false, Margin = new Thickness(2)});
					Button downButton = (XamlReader.Parse(@"
			                <Button xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
			                        xmlns:x=""http://schemas.microsoft.com/winfx/2006/xaml""
									Style=""{StaticResource linkButtonStyle}"">
			                   <Path Fill=""Black"" IsHitTestVisible=""False"" Data=""M0,0 L6,0 3,3"" Margin=""2""/> 
			                </Button>
			            ") as Button);
					// The arrow's Tag is the folder whose subfolders downButton_Click lists in the
					// menu.
					downButton.Tag = item;
					downButton.Click += new RoutedEventHandler(downButton_Click);
					p.Children.Add(downButton);
					Button button = new Button(){Tag = item, Content = p};
					// A resource reference looks the style up the way a DynamicResource would.
					button.SetResourceReference(StyleProperty, "linkButtonStyle");
					button.Click += new RoutedEventHandler(item_Click);
					addressBarAddressSection.Children.Insert(0, button);
					// The loop ends at the root, where the path equals its own root, as with
					// "C:\".
					if((Path.GetPathRoot(item) == item)) break;
					item = Path.GetDirectoryName(item);
					addressBarAddressSection.InvalidateMeasure();
				}
			} catch {
				listView.Items.Add(new ListViewItem(){IsEnabled = false, Content = "Error Loading Folder"});
				return false;
			}
			return true;
		}
		private void item_Click(object sender, RoutedEventArgs e) {
			// Breadcrumbs and menu items both keep the folder's path as a string in Tag.
			Navigate((sender as FrameworkElement).Tag.ToString());
		}
		private void downButton_Click(object sender, RoutedEventArgs e) {
			// The click stops at the arrow, so the breadcrumb button around it does not navigate
			// away from the arrow the menu hangs on.
			e.Handled = true;
			// The menu opens below the arrow that was clicked, because its Placement is Bottom.
			menu.PlacementTarget = sender as UIElement;
			menu.Items.Clear();
			try {
				// Menu items carry the folder's full path in Tag, which item_Click navigates to.
				foreach(DirectoryInfo di in FileData.GetFolders((sender as FrameworkElement).Tag.ToString())) {
					MenuItem item = new MenuItem(){Icon = new Image(){Source = FileData.Extract(di.FullName, IconSize.Small)}, Header = FileData.FileDisplayName(di.FullName, false), Tag = di.FullName};
					item.Click += new RoutedEventHandler(item_Click);
					menu.Items.Add(item);
				}
				menu.IsOpen = true;
			} catch {
				// Cleared again because an exception partway through the loop can leave some items
				// already added.
				menu.Items.Clear();
				menu.Items.Add(new MenuItem(){IsEnabled = false, Header = "Error Loading Sub Folders"});
				menu.IsOpen = true;
			}
		}
		
		/// <summary>
		/// Fills and fades the bar, returns the button to Refresh, aborts the listing threads and
		/// any queued additions that have not completed; items already added stay in the list.
		/// </summary>
		public void Stop() {
			progressBar.Value = progressBar.Maximum;
			AnimateOpacity(progressBar, false);
			ActionMode = ActionButtonMode.Refresh;
			foreach(Thread thread in threads) if(thread.IsAlive) thread.Abort();
			threads.Clear();
			// The listing and tooltip threads add to activeOperations, so it is read under its lock.
			lock(activeOperations) {
				foreach(System.Windows.Threading.DispatcherOperation d in activeOperations) if(d.Status != System.Windows.Threading.DispatcherOperationStatus.Completed) d.Abort();
				activeOperations.Clear();
			}
		}
		/// <summary>
		/// Runs on the listing thread; progress is the entry's index in the folder's entry array.
		/// </summary>
		public void AddFile(FileSystemInfo fileInfo, int progress) {
			if(!ShowFile(fileInfo)) {
				// A rejected entry still advances progress, synchronously, so the last index can
				// end the listing even if it is filtered out.
				Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(()=>{
					progressBar.Value = progress;
					// The listing ends at the last index: with 5 entries, index 4 gives 4 + 1 ==
					// 5, so the bar fills and fades and the button shows Refresh.
					if(progressBar.Value + 1 == progressBar.Maximum) {
						progressBar.Value = progressBar.Maximum;
						AnimateOpacity(progressBar, false);
						ActionMode = ActionButtonMode.Refresh;
					}
				}));
				return;
			}
			string text = FileData.FileDisplayName(fileInfo.FullName, false);
			bool isDrive = false;
			// The drive check runs only for root paths and compares against each drive's root, so
			// drive entries skip the attribute styling below.
			if(Path.GetPathRoot(fileInfo.FullName) == fileInfo.FullName) foreach(DriveInfo di in DriveInfo.GetDrives()) {
				if(di.RootDirectory.FullName == fileInfo.FullName) {
					isDrive = true;
					break;
				}
			}
			// BeginInvoke returns at once; recording the operation under the lock lets Stop abort
			// it if it has not run yet.
			lock(activeOperations) activeOperations.Add(Dispatcher.BeginInvoke(new ThreadStart(()=>{
				// An exception while building the item is swallowed, so that entry is left out and
				// its progress update is skipped.
				try {
					ListViewItem listViewItem = new ListViewItem();
					 LabeledImageContent labeledImageContent = new LabeledImageContent(){Text = text};
					listViewItem.Content = labeledImageContent;
					listViewItem.Tag = fileInfo;
					// The tooltip starts empty and is filled by item_ToolTipOpening the first time
					// it opens.
					listViewItem.ToolTip = new FileToolTip(){
						activeOperations = activeOperations
					};
					// The longest possible show duration keeps the tooltip open while the pointer
					// stays on the item.
					ToolTipService.SetShowDuration(listViewItem, int.MaxValue);
					listViewItem.MouseDoubleClick += new MouseButtonEventHandler(item_MouseDoubleClick);
					listViewItem.MouseLeftButtonDown += new MouseButtonEventHandler(item_MouseDown);
					listViewItem.MouseMove += new MouseEventHandler(item_MouseMove);
					listViewItem.MouseLeftButtonUp += new MouseButtonEventHandler(item_MouseUp);
					listViewItem.DragEnter += new DragEventHandler(item_DragEnter);
					// DragOver reuses the DragEnter check so the effect is set again as the drag
					// moves.
					listViewItem.DragOver += new DragEventHandler(item_DragEnter);
					listViewItem.Drop += new DragEventHandler(item_Drop);
					listViewItem.IsVisibleChanged += new DependencyPropertyChangedEventHandler(item_IsVisibleChanged);
					listViewItem.ToolTipOpening += new ToolTipEventHandler(item_ToolTipOpening);
					// A hidden entry gets its icon dimmed to 0.3 opacity, and a compressed entry
					// gets its name drawn in blue.
					if(!isDrive) {
						if(((fileInfo.Attributes) & FileAttributes.Hidden) != 0)
							labeledImageContent.image.Opacity = 0.3;
						if(((fileInfo.Attributes) & FileAttributes.Compressed) != 0)
							labeledImageContent.textBlock.Foreground = Brushes.Blue;
					}
					listView.Items.Add(listViewItem);
					// Folder names are added to the name combo box as well as file names.
					FileNameBox.Items.Add(fileInfo.Name);
					progressBar.Value = progress;
					if(progressBar.Value + 1 == progressBar.Maximum) {
						progressBar.Value = progressBar.Maximum;
						AnimateOpacity(progressBar, false);
						ActionMode = ActionButtonMode.Refresh;
					}
				} catch { }
			}), DispatcherPriority.Background));
		}
		private void item_ToolTipOpening(object sender, ToolTipEventArgs e) {
			ListViewItem item = (sender as ListViewItem);
			FileToolTip toolTip = (item.ToolTip as FileToolTip);
			// everLoaded limits loading the file details to the first opening.
			if(!toolTip.everLoaded)
				toolTip.SetFile((item.Tag as FileSystemInfo));
		}
		private void item_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
			if((bool)e.NewValue) {
				ListViewItem item = (sender as ListViewItem);
				LabeledImageContent content = (item.Content as LabeledImageContent);
				// The icon is extracted once, the first time the item becomes visible, rather than
				// when the item is added; freezing makes the bitmap read-only.
				if(content.Source == null) {
					BitmapSource source = FileData.Extract((item.Tag as FileSystemInfo).FullName, IconSize.Small);
					if(source != null) source.Freeze();
					content.Source = source;
				}
			}
		}
		/// <summary>
		/// The extensions of the filter selected when the listing started
		/// </summary>
		private StringCollection listedTypes;
		/// <summary>
		/// Hidden entries are left out unless they are a drive root, since roots can carry the
		/// hidden attribute. Folders always show; a file shows when the filter lists its extension.
		/// </summary>
		public bool ShowFile(FileSystemInfo fileInfo) {
			// Runs on the listing thread and reads listedTypes, which Navigate sets before the
			// thread starts.
			if(((fileInfo.Attributes) & FileAttributes.Hidden) != 0) {
				if(!(Path.GetPathRoot(fileInfo.FullName) == fileInfo.FullName)) return false;
			}
			// The lowercased extension keeps its dot, so "photo.JPG" is checked as ".jpg", and the
			// filter must list it in that exact form.
			if(fileInfo is FileInfo && !listedTypes.Contains(fileInfo.Extension.ToLower())) return false;
			return true;
		}
		/// <summary>
		/// Reads the drag data as text or as a file-drop list; a drop on an item is refused when
		/// that item's path is no longer an existing folder or file.
		/// </summary>
		private void item_Drop(object sender, DragEventArgs e) {
			ListViewItem item = sender as ListViewItem;
			string[] path;
			if(e.Data.GetDataPresent(DataFormats.StringFormat)) {
				string p = e.Data.GetData(DataFormats.StringFormat).ToString();
				path = new string[]{p};
			} else if(e.Data.GetDataPresent(DataFormats.FileDrop)) {
				path = (e.Data.GetData(DataFormats.FileDrop) as string[]);
			} else e.Effects = DragDropEffects.None;
			if(item == null) {
			} else {
				if(Directory.Exists(item.Tag.ToString())) {
					return;
				}
				if(File.Exists(item.Tag.ToString())) {
					return;
				}
				// An entry gone from the disk since it was listed takes no drop.
				e.Effects = DragDropEffects.None;
			}
		}
		private void item_DragEnter(object sender, DragEventArgs e) {
			ListViewItem item = sender as ListViewItem;
			// Text that is no path, or data without a file drop, is not taken.
			if(e.Data.GetDataPresent(DataFormats.StringFormat)) {
				string p = e.Data.GetData(DataFormats.StringFormat).ToString();
				if(!(File.Exists(p) || Directory.Exists(p))) e.Effects = DragDropEffects.None;
			}
			if(!e.Data.GetDataPresent(DataFormats.FileDrop)) e.Effects = DragDropEffects.None;
		}
		/// <summary>
		/// Releases the capture taken in item_MouseDown.
		/// </summary>
		private void item_MouseUp(object sender, MouseButtonEventArgs e) {
			ListViewItem item = sender as ListViewItem;
			item.ReleaseMouseCapture();
		}
		private void item_MouseMove(object sender, MouseEventArgs e) {
			ListViewItem item = sender as ListViewItem;
			// The pointer, taken relative to the item, is tested against a rectangle of the
			// browser's own render size, and nothing happens while the breadcrumb menu is open.
			if(e.LeftButton == MouseButtonState.Pressed)
				if(new Rect(RenderSize).Contains(e.GetPosition(item))
				   && !(menu != null && menu.IsOpen)) {
					DataObject d = new DataObject();
					d.SetData(DataFormats.FileDrop, new string[]{item.Tag.ToString()});
					d.SetData(DataFormats.StringFormat, item.Tag.ToString());
				}
		}
		private void item_MouseDown(object sender, MouseButtonEventArgs e) {
			ListViewItem item = sender as ListViewItem;
			// Capture keeps mouse moves and the release going to this item.
			item.CaptureMouse();
		}
		/// <summary>
		/// A folder is navigated into; a file is accepted as the Accept button does.
		/// </summary>
		private void item_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
			FileSystemInfo fileInfo = (sender as ListViewItem).Tag as FileSystemInfo;
			if(fileInfo is FileInfo) AcceptButton_Click(sender, e);
			else Navigate(fileInfo.FullName);
		}
		private void listView_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			ListViewItem item = listView.SelectedItem as ListViewItem;
			// Only a selected file copies its name into FileNameBox; selecting a folder leaves the
			// typed name as it is.
			if(item != null && item.Tag is FileInfo) FileNameBox.Text = (item.Tag as FileInfo).Name;
		}
		/// <summary>
		/// Setting the directory navigates there; reading it gives the last folder whose listing
		/// started.
		/// </summary>
		public string CurrentDirectory { get { return _CurrentDirectory; } set { Navigate(value); } }
		private void UserControl_Loaded(object sender, RoutedEventArgs e) {
			// Selecting the first filter at start lists the folder through FileType_SelectionChanged.
			if(FileType.SelectedIndex < 0) FileType.SelectedIndex = 0;
			else Refresh();
		}
		public void Refresh() {
			Navigate(CurrentDirectory);
		}
		private void FileType_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			// Filtering happens as entries are added, so each filter change lists the folder
			// again.
			Refresh();
		}
		/// <summary>
		/// One menu is shared by every breadcrumb arrow, and its items are rebuilt on each click.
		/// </summary>
		private ContextMenu _menu = new ContextMenu(){Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom};
		public ContextMenu menu { get { return _menu; } }
		private void actionButton_Click(object sender, RoutedEventArgs e) {
			switch(ActionMode) {
				case ActionButtonMode.Refresh: Refresh(); break;
				case ActionButtonMode.Stop: Stop(); break;
				case ActionButtonMode.Go: Navigate(addressTextBox.Text); break;
			}
		}
		private void addressBar_MouseDown(object sender, MouseButtonEventArgs e) {
			// Clicking the bar replaces the breadcrumbs with editable text holding the current
			// folder and turns the button into Go.
			addressTextBox.Text = CurrentDirectory;
			addressTextBox.Visibility = Visibility.Visible;
			ActionMode = ActionButtonMode.Go;
		}
		private void AcceptButton_Click(object sender, RoutedEventArgs e) {
			// While the address is being edited, Accept navigates to the typed path instead of
			// raising AcceptButtonPressed.
			if(ActionMode == ActionButtonMode.Go) Navigate(addressTextBox.Text);
			else AcceptButtonPressed(this, e);
		}
		private void addressTextBox_LostFocus(object sender, RoutedEventArgs e) {
			// ActionMode is not changed here, so it stays Go until a navigation sets it.
			addressTextBox.Visibility = Visibility.Hidden;
		}
		private void addressTextBox_KeyDown(object sender, KeyEventArgs e) {
			if(e.Key == Key.Enter)
				Navigate(addressTextBox.Text);
		}
		#region IOrbMenu Members
		/// <summary>
		/// Both menu hooks do nothing.
		/// </summary>
		public void OnShown() { }
		public void OnHidden() { }
		#endregion
	}
}
