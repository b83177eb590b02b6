/*
 * Static helpers for a file browser: display names, readable sizes, directory listings, an
 * image-extension test, and shell icons read through shell32's SHGetFileInfo and user32's
 * DestroyIcon. A null or empty path stands for the computer itself. It gives the "Computer" label
 * in FileDisplayName, the drive roots in the two listing methods, and the explorer.exe icon in
 * Extract.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace GarviTo.MediaMaster.UI
{
    public static class FileData
    {
        #region Public
        
        public static string FileDisplayName(string filename, bool extentions)
        {
            // Windows NT version 6 and later use the label "Computer"; earlier versions use "My
            // Computer".
            if (string.IsNullOrEmpty(filename))
                return System.Environment.OSVersion.Version.Major>= 6 ? 
                    "Computer" : 
                    "My Computer";
            
            // GetPathRoot equals the input only for a bare root such as "C:\", which is then
            // matched against the mounted drives.
            if (Path.GetPathRoot(filename) == filename)
            {
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    if (drive.RootDirectory.FullName == filename)
                    {
                        try{
                            // VolumeLabel throws for a drive that is not ready, such as an empty
                            // optical drive. That case and a blank label both fall back to the
                            // drive name.
                            return string.IsNullOrEmpty(drive.VolumeLabel.Trim()) ?
                                drive.Name :
                                drive.VolumeLabel;
                        }catch{
                            return drive.Name;
                        }
                    }
                }
            }

            // With extensions "photo.jpg" stays "photo.jpg"; without them it becomes "photo".
            return extentions ? 
                Path.GetFileName(filename) :
                Path.GetFileNameWithoutExtension(filename);
        }

        
        /// <summary>
        /// Divides by 1024 with integer division while the value is above 1024, counting steps to
        /// pick the unit. 1024 stays "1024b", 1536 gives "1kb", and 5,000,000 gives 4882 and then
        /// 4, so "4mb". More than four steps give no unit.
        /// </summary>
        public static string FileSize(long size)
        {
              int order = 0;
            while (size > 1024)  {
                  size /= 1024;
                  order++;
              }
              string unit;
              switch(order){
                case 0:
                    unit= "b";break;
                case 1:
                    unit= "kb";break;
                case 2:
                    unit= "mb";break;
                case 3:
                    unit= "gb";break;
                case 4:
                    unit= "tb";break;
                default:
                    unit = "";break;
            }
              return size.ToString() + unit;
        }

        public static FileSystemInfo[] GetFilesAndFolders(string path)
        {
            List<FileSystemInfo> list = new List<FileSystemInfo>();
            // With no path, the result is the root directory of each drive.
            if (String.IsNullOrEmpty(path))
            {
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                    list.Add(drive.RootDirectory);
                return list.ToArray();
            }
            DirectoryInfo info = new DirectoryInfo(path);
            // A directory that does not exist gives an empty array rather than an exception.
            // Subdirectories are listed before files.
            if (info.Exists)
            {
                foreach (DirectoryInfo dir in info.GetDirectories())
                    list.Add(dir);
                foreach (FileInfo file in info.GetFiles())
                    list.Add(file);
            }
            return list.ToArray();
        }

        public static DirectoryInfo[] GetFolders(string path)
        {
            List<DirectoryInfo> list = new List<DirectoryInfo>();
            if (String.IsNullOrEmpty(path))
            {
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                    list.Add(drive.RootDirectory);
                return list.ToArray();
            }
            DirectoryInfo info = new DirectoryInfo(path);
            // There is no Exists check here, so a missing directory lets GetDirectories throw to
            // the caller.
            foreach (DirectoryInfo dir in info.GetDirectories())
                list.Add(dir);
            return list.ToArray();
        }

        /// <summary>
        ///  Returns true if the filename given is an image, based on the extension
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static bool IsImage(string filename)
        {
            string ext = Path.GetExtension(filename);
            // The extension is lowercased before matching, so "IMG.JPG" counts as an image.
            switch (ext.ToLower())
            {
                case ".bmp":
                case ".jpg":
                case ".jpeg":
                case ".png":
                case ".gif":
                case ".tif":
                case ".tiff":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Any failure in the shell calls or bitmap creation is caught and returns null.
        /// </summary>
        public static BitmapSource Extract(string File, IconSize Size)
        {
            try
            {
                if (String.IsNullOrEmpty(File))
                {
                    //default folder icon.
                    try
                    {
                        // The parent of the System folder is the Windows directory, where
                        // explorer.exe is looked up. If this throws, the code falls through to the
                        // shell query with the empty path.
                        string windowsFolder = Environment.GetFolderPath(Environment.SpecialFolder.System);
                        windowsFolder = Path.GetDirectoryName(windowsFolder);
                        return Extract(
                            Path.Combine(windowsFolder, "explorer.exe"),
                            Size);
                    }
                    catch
                    {
                    }
                }

                IntPtr hIcon;
                SHFILEINFO shellInfo;
                shellInfo = new SHFILEINFO();

                int iIconSize;
                // Large icons use two queries. The first asks by FILE_ATTRIBUTE_NORMAL without
                // touching the file; the second asks for the file's own large icon.
                if (Size == IconSize.Large)
                {
                    //Get the attributes
                    SHGetFileInfo(File, FILE_ATTRIBUTE_NORMAL, ref shellInfo,
                    (uint)Marshal.SizeOf(shellInfo),
                    SHGFI_ICON | SHGFI_USEFILEATTRIBUTES);
                    //Not really needed, but in case there's one stored
                    //with the file we can prevent padding with 32x32
                    IntPtr firstIcon = shellInfo.hIcon;
                    SHGetFileInfo(File, 0, ref shellInfo, (uint)Marshal.SizeOf(shellInfo),
                    SHGFI_ICON | SHGFI_LARGEICON);
                    // The first call's icon is released once the second has given another.
                    if (shellInfo.hIcon != firstIcon) DestroyIcon(firstIcon);
                    hIcon = shellInfo.hIcon;
                    iIconSize = 32;
                }
                else
                {
                    SHGetFileInfo(File, 0, ref shellInfo, (uint)Marshal.SizeOf(shellInfo),
                    SHGFI_SMALLICON | SHGFI_ICON);
                    hIcon = shellInfo.hIcon;
                    iIconSize = 16;
                }
                // The icon is drawn into a bitmap at iIconSize for both the source rectangle and
                // the output size, 32 or 16 pixels. The shell's handle is then released with
                // DestroyIcon.
                BitmapSource bitmap= Imaging.CreateBitmapSourceFromHIcon(hIcon,
                    new Int32Rect(0, 0, iIconSize, iIconSize),
                    BitmapSizeOptions.FromWidthAndHeight(iIconSize, iIconSize));
                DestroyIcon(hIcon);
                return bitmap;
            }
            catch
            {
                return null;
            }
        }

        public static BitmapSource Extract(string File)
        {
            return Extract(File, IconSize.Large);
        }

        /// <summary>
        /// Managed layout for SHGetFileInfo's output. The fixed string sizes of 260 and 80
        /// characters set what Marshal.SizeOf passes as cbSizeFileInfo.
        /// </summary>
        private struct SHFILEINFO
        {            
         // Handle to the icon that represents the file.
            public IntPtr hIcon;
            public IntPtr iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)] public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)] public string szTypeName;
         }

        /// <summary>
        /// Flags are ORed together into the uFlags argument of SHGetFileInfo.
        /// </summary>
        const uint SHGFI_ICON = 0x000000100;	 // get icon
        const uint SHGFI_LARGEICON = 0x000000000;	// get large icon
        const uint SHGFI_SMALLICON = 0x000000001;	// get small icon
        const int FILE_ATTRIBUTE_NORMAL = 0x00000080;
        const uint SHGFI_USEFILEATTRIBUTES = 0x000000010;
        
        [DllImport("shell32.dll")]
        static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        static extern bool DestroyIcon(IntPtr hIcon);
        
        #endregion
    }
}
