/*
 * Serves a XAML-defined panel as an orb menu. Showing and hiding run nothing, and cancellation
 * reaches subscribers through CancelButtonPressed, raised by OnCancelButtonPressed.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GarviTo.MediaMaster.UI
{
	/// <summary>
	/// Interaction logic for RecentItemsPanel.xaml
	/// </summary>
	public partial class RecentItemsPanel : UserControl, IOrbMenu
	{
		public RecentItemsPanel()
		{
			this.InitializeComponent();
		}

		#region IOrbMenu Members

		public void OnShown()
		{
			
		}

		public void OnHidden()
		{
			
		}

		public event EventHandler CancelButtonPressed;

		protected virtual void OnCancelButtonPressed(EventArgs e)
		{
			if (this.CancelButtonPressed != null)
				this.CancelButtonPressed(this, e);
		}

		#endregion
	}
}
