/*
 * Message holds the settings for one message box: its text, buttons, icon, default result, a
 * priority and a result callback. The static Messages list is shared by the whole program, and
 * this class never adds to it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using WF = System.Windows.Forms;
using System.Speech;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;
using System.Printing;
using System.Windows.Interop;

namespace GarviTo.MediaMaster.UI
{
	public class Message
	{
		public static readonly GarviTo.MediaMaster.EventList<Message> Messages = new GarviTo.MediaMaster.EventList<Message>();

		string _MessageString;
		MessageBoxButton _Button;
		MessageBoxImage _Image;
		MessageBoxResult _DefaultButton;
		MessagePriority _Priority;
		/// <summary>
		/// The delegate type is declared on MainWindow. It is only stored and read back through
		/// Callback here, never invoked.
		/// </summary>
		MainWindow.ShowMessageResultsRecievedCallback _Callback;

		public string MessageString
		{
			get { return _MessageString; }
			set { _MessageString = value; }
		}
		public MessageBoxButton Button
		{
			get { return _Button; }
			set { _Button = value; }
		}
		public MessageBoxImage Image
		{
			get { return _Image; }
			set { _Image = value; }
		}
		public MessageBoxResult DefaultButton
		{
			get { return _DefaultButton; }
			set { _DefaultButton = value; }
		}
		public MessagePriority Priority
		{
			get { return _Priority; }
			set { _Priority = value; }
		}
		public MainWindow.ShowMessageResultsRecievedCallback Callback
		{
			get { return _Callback; }
			set { _Callback = value; }
		}
	}
}
