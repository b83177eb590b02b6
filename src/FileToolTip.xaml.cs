namespace GarviTo.MediaMaster.UI
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows.Media.Imaging;
	using System.Windows.Threading;
	using System.Threading;
	using System.IO;

	public partial class FileToolTip : UserControl
	{
		/// <summary>
		/// Set by the three-argument SetFile; when not null, the loader attaches this control as
		/// that element's ToolTip once the details are ready.
		/// </summary>
		public FrameworkElement eventualTarget = null;
		/// <summary>
		/// Every dispatcher callback the loader queues is appended here, under the list's lock, so
		/// the caller can abort pending UI updates; it is not set by the one-argument SetFile, so
		/// that overload needs it set beforehand.
		/// </summary>
		public List<DispatcherOperation> activeOperations;
		public FileToolTip()
		{
			InitializeComponent();
			// Stays hidden until the loader thread has filled in the icon and text, so an empty
			// tip is never shown.
			Visibility = System.Windows.Visibility.Collapsed;
		}

		FileSystemInfo _File = null;
		public FileSystemInfo File { get { return _File; } set { SetFile(value); } }
		/// <summary>
		/// Stores the target and operation list before starting the loader, because the loader
		/// thread reads both.
		/// </summary>
		public Thread SetFile(FileSystemInfo value, FrameworkElement target, List<DispatcherOperation> operations)
		{
			eventualTarget = target;
			activeOperations = operations;
			return SetFile(value);
		}
		/// <summary>
		/// Starts a new loader thread on every call without stopping earlier ones; a null value
		/// throws before any thread starts. The thread is a background one, so a walk still running
		/// does not keep the program alive once it closes.
		/// </summary>
		public Thread SetFile(FileSystemInfo value)
		{
			_File = value;
			Thread t = new Thread(new ThreadStart(ReloadFile));
			t.IsBackground = true;
			t.Name = "ToolTip Loader: " + value.Name;
			t.Start();
			return t;
		}

		struct ToolTipInfo
		{
			public BitmapSource icon;
			public string name;
			public string description;
		}
		
		internal bool everLoaded = false;
		/// <summary>
		/// Runs on the loader thread, so every control access goes through Dispatcher.BeginInvoke.
		/// The file is read once into a local so a later SetFile does not change it midway.
		/// </summary>
		void ReloadFile()
		{
			FileSystemInfo file = File;
			// Only images are decoded for a thumbnail; other entries, and images that cannot be
			// decoded, fall back to the extracted shell icon.
			BitmapSource iconRaw; try { if (FileData.IsImage(file.FullName)) iconRaw = BitmapDecoder.Create(new Uri(file.FullName), BitmapCreateOptions.None, BitmapCacheOption.None).Frames[0]; else iconRaw = null; } catch { iconRaw = null; }
			ToolTipInfo info = new ToolTipInfo();		
			if (iconRaw != null) info.icon = iconRaw; else info.icon = FileData.Extract(file.FullName);
			info.name = file.Name;
			// A bitmap made on this thread must be frozen before the UI thread can use it.
			if (info.icon != null && !info.icon.IsFrozen) info.icon.Freeze();


				string details;
				// An attribute value of -1 is treated as an entry that cannot be read, such as an
				// empty drive.
				if (file.Attributes == (FileAttributes)(-1))
					details = "Not Ready";
				else
					details = file.Attributes.ToString();

				if (iconRaw != null)
				{
					details += "\r\n" + iconRaw.PixelWidth + "x" + iconRaw.PixelHeight;

					BitmapMetadata metaData = iconRaw.Metadata as BitmapMetadata;
					if (metaData != null)
					{
						// Reading metadata may throw for formats that lack these fields; any
						// fields already appended are kept.
						try
						{
							if (!String.IsNullOrEmpty(metaData.Title))
								details += "\r\nTitle: " + metaData.Title;
							if (!String.IsNullOrEmpty(metaData.Subject))
								details += "\r\nSubject: " + metaData.Subject;
							if (metaData.Author != null && metaData.Author.Count > 0)
								details += "\r\nAuthor: " + String.Join(", ", metaData.Author);
							if (!String.IsNullOrEmpty(metaData.DateTaken))
								details += "\r\nTaken: " + metaData.DateTaken;
							if (!String.IsNullOrEmpty(metaData.Comment))
								details += "\r\nComment: " + metaData.Comment;
							if (!String.IsNullOrEmpty(metaData.Copyright))
								details += "\r\nCopyright: " + metaData.Copyright;
							if (metaData.Keywords != null && metaData.Keywords.Count > 0)
								details += "\r\nKeywords: " + String.Join(", ", metaData.Keywords);
							// A location of just "/" is the root query path with nothing under it,
							// so it is skipped.
							if (!String.IsNullOrEmpty(metaData.Location) && metaData.Location.Trim() != "/")
								details += "\r\nLocation: " + metaData.Location;
							if (metaData.Rating > 0)
								details += "\r\nRating: " + metaData.Rating;
							if (!String.IsNullOrEmpty(metaData.CameraManufacturer))
							{
								details += "\r\nCamera: " + metaData.CameraManufacturer;
								details += " " + metaData.CameraModel;
							}
						}
						catch { };
					}
				}

				details += file is FileInfo ? "\r\n" + FileData.FileSize((file as FileInfo).Length) : String.Empty;
				info.description = details;
				// Queued at Background priority; the catch keeps a failure here from reaching the
				// dispatcher.
				lock (activeOperations) activeOperations.Add(Dispatcher.BeginInvoke(DispatcherPriority.Background, new ThreadStart(delegate()
				{
					try
					{
						image.Source = info.icon;
						nameTextBlock.Text = info.name;
						detailsTextBlock.Text = info.description;

						Visibility = System.Windows.Visibility.Visible;
						if (eventualTarget != null)
							eventualTarget.ToolTip = this;

						if (file is DirectoryInfo)
							loadingPanel.Visibility = System.Windows.Visibility.Visible;
					}
					catch { }
				}
				)));
				// Set as soon as the details are queued, before any size is worked out.
				everLoaded = true;

				// A drive root's size is its used space (total minus free), taken at once instead
				// of walking every folder.
				foreach (DriveInfo drive in DriveInfo.GetDrives())
				{
					if (drive.RootDirectory.FullName == file.FullName)
					{
						lock (activeOperations) activeOperations.Add(Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new ThreadStart(delegate()
						{
							try
							{
								sizeTextBlock.Text = "Size: " + FileData.FileSize(drive.TotalSize - drive.TotalFreeSpace);
								wait.Visibility = System.Windows.Visibility.Collapsed;
							}
							catch { };
						})));
						// Returns so the recursive folder walk never runs for a drive root.
						return;
					}
				}

				if (file is DirectoryInfo)
				{
					DirectoryInfo directory = file as DirectoryInfo;
					// Reset because the running total is shared by FindSize and would otherwise
					// carry over from an earlier load.
					totalSize = 0;
					long finalSize = FindSize(directory);
					lock (activeOperations) activeOperations.Add(Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new ThreadStart(delegate()
					{
						try
						{
							sizeTextBlock.Text = "Size: " + FileData.FileSize(finalSize);
							wait.Visibility = System.Windows.Visibility.Collapsed;
						}
						catch { };
					})));
				}
		}

		/// <summary>
		/// Running total over the whole walk, shown as it grows; FindSize returns only its own
		/// subtree.
		/// </summary>
		long totalSize = 0;
		/// <summary>
		/// Recursive sum of file lengths. Folders or files that cannot be read are skipped, so the
		/// result can be below the real size. Each folder queues one UI update with the total so
		/// far.
		/// </summary>
		long FindSize(DirectoryInfo directory)
		{
			long size = 0;

			try { foreach (DirectoryInfo subDirectory in directory.GetDirectories()) size += FindSize(subDirectory); } catch { };
			// The subfolders have added themselves to the running total, so only this folder's
			// own files are added to it here.
			long subfolderSize = size;
			try { foreach (FileInfo file in directory.GetFiles()) try { size += file.Length; } catch { } } catch { };
			totalSize += size - subfolderSize;
			lock (activeOperations) activeOperations.Add(Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new ThreadStart(delegate()
			{
				sizeTextBlock.Text = "Size: " + FileData.FileSize(totalSize);
			})));

			return size;
		}
	}
}
