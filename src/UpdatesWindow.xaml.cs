/*
 * Runs an update check in this window and animates a globe image, a shield image and a side column
 * to show its progress. A button click calls CheckForUpdates, which resets state, sets Status to
 * Connecting and starts an asynchronous web request. The response callback runs off the UI thread,
 * so it marshals every UI change through Dispatcher.Invoke. It reads the body into the static
 * Updates list, fills the side panel, then returns Status to None. The Status and UpdatesAvailable
 * setters react only to a changed value, and each change starts the matching animation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.IO;
using System.Windows.Interop;
using GarviTo.MediaMaster.UI;
using System.Xml.Serialization;

namespace GarviTo.MediaMaster.UI
{
	public partial class UpdatesWindow: Window
	{
		#region PlugComputer

		#region AnimateSheild

		/// <summary>
		/// Slides the shield to the given margin over 0.2 s. SnapshotAndReplace starts the new
		/// animation from the current animated value, so a quick status change does not jump.
		/// </summary>
		void AnimateSheild(Thickness margin, Action afterAnimationAction, bool skip)
		{
			ThicknessAnimation animation = new ThicknessAnimation();
			animation.To = margin;
			animation.Duration = new Duration(TimeSpan.FromSeconds(0.2));
			if (afterAnimationAction != null)
				animation.Completed += delegate(object sender, EventArgs e) { afterAnimationAction(); };
			
			sheildImage.BeginAnimation(Grid.MarginProperty, animation, HandoffBehavior.SnapshotAndReplace);
		}

		/// <summary>
		/// Animates the side column width over 0.3 s. The column uses star units, so its share is
		/// relative to the other star columns.
		/// </summary>
		void AnimateSide(GridLength length, Action afterAnimationAction, bool skip)
		{
			GridLengthAnimation animation = new GridLengthAnimation();
			animation.To = length;
			animation.Duration = new Duration(TimeSpan.FromSeconds(0.3));
			if (afterAnimationAction != null)
				animation.Completed += delegate(object sender, EventArgs e) { afterAnimationAction(); };

			sideColumn.BeginAnimation(ColumnDefinition.WidthProperty, animation, HandoffBehavior.SnapshotAndReplace);
		}

		void AnimateSheild(double opacity, Action afterAnimationAction, bool skip)
		{
			DoubleAnimation animation = new DoubleAnimation();
			animation.To = opacity;
			animation.Duration = new Duration(TimeSpan.FromSeconds(0.1));
			if (afterAnimationAction != null)
				animation.Completed += delegate(object sender, EventArgs e) { afterAnimationAction(); };
			
			sheildImage.BeginAnimation(Image.OpacityProperty, animation, HandoffBehavior.SnapshotAndReplace);
		}

		/// <summary>
		/// Cross-fades the shield. It fades to 0 in 0.1 s, swaps the source once the fade
		/// completes, then fades back to 1.
		/// </summary>
		void AnimateSheild(ImageSource desiredSource)
		{
			AnimateSheild(0, delegate
				{
						sheildImage.Source = desiredSource;
						AnimateSheild(1, null, sheildImage.Opacity == 1);
				}, false);
		}

		/// <summary>
		/// When skip is true, no animation runs and the callback fires at once. With repeat set,
		/// opacity pulses between 1 - opacity and opacity forever. For example, opacity 0 pulses
		/// from 1 to 0 and back.
		/// </summary>
		void AnimateGlobe(double opacity, bool repeat, Action afterAnimationAction, bool skip)
		{
			if (skip)
			{
				if (afterAnimationAction != null)
					afterAnimationAction();
			}
			else
			{
				DoubleAnimation animation = new DoubleAnimation();
				animation.To = opacity;
				animation.Duration = new Duration(TimeSpan.FromSeconds(0.1));
				if (repeat)
				{
					animation.From = 1 - opacity;
					animation.AutoReverse = true;
					animation.RepeatBehavior = RepeatBehavior.Forever;
				}
				if (afterAnimationAction != null)
					animation.Completed += delegate(object sender, EventArgs e) { afterAnimationAction(); };

				globeImage.BeginAnimation(Image.OpacityProperty, animation, HandoffBehavior.SnapshotAndReplace);
			}
		}
		#endregion

		/// <summary>
		/// One image per stage of the check, loaded once for each window.
		/// </summary>
		ImageSource waitSource = AutoUICommand.GetImage("Icons/Updates/WaitingInternet.png");
		ImageSource connectedSource = AutoUICommand.GetImage("Icons/Updates/PluggedComputer.png");
		ImageSource unknownSheildSource = AutoUICommand.GetImage("Icons/Updates/SheildQuestion.png");
		ImageSource noneSheildSource = AutoUICommand.GetImage("Icons/Updates/SheildCheck.png");
		ImageSource importantSheildSource = AutoUICommand.GetImage("Icons/Updates/SheildError.png");
		ImageSource newSheildSource = AutoUICommand.GetImage("Icons/Updates/SheildExclamation.png");
		ImageSource checkingSheildSource = AutoUICommand.GetImage("Icons/Updates/SheildSecurity.png");

		/// <summary>
		/// Shield positions: full size, pushed down 200 to make room for the plug image, or moved
		/// 200 right and 120 down beside the globe.
		/// </summary>
		Thickness sheildMarginFull = new Thickness(0, 0, 0, 0);
		Thickness sheildMarginPlug = new Thickness(0, 200, 0, 0);
		Thickness sheildMarginSide = new Thickness(200, 120, 0, 0);

		UpdateStatus _Status;
		internal UpdateStatus Status
		{
			get { return _Status; }
			// The chained callbacks fade the globe out, swap its image, move the shield, then fade
			// the globe back in. The fade-in is skipped when the globe is already fully opaque.
			set
			{
				if (_Status != value)
				{
					_Status = value;
					switch (value)
					{
						case UpdateStatus.None:
							// Returning to None hides the globe, restores the full shield and
							// re-enables the button for another check.
							AnimateGlobe(0, false, delegate() { }, false);
							AnimateSheild(sheildMarginFull, null, false);
							updateButton.IsEnabled = true;
							updateButtonContent.Text = "Check for Updates";
							break;
						case UpdateStatus.Connecting:
							AnimateGlobe(0, false, delegate
							{
								globeImage.Source = waitSource;
								AnimateSheild(sheildMarginSide, delegate
								{
									AnimateGlobe(1, false, null, globeImage.Opacity == 1);
								}, false);
							}, false);
							
							updateButton.IsEnabled = false;
							updateButtonContent.Text = "Connecting to Server";
							break;
						case UpdateStatus.Communicating:
							AnimateGlobe(0, false, delegate
							{
								globeImage.Source = connectedSource;
								AnimateSheild(sheildMarginPlug, delegate
								{
									AnimateGlobe(1, false, null, globeImage.Opacity == 1);
								}, false);
							}, false);

							updateButtonContent.Text = "Downloading Updates";
							updateButton.IsEnabled = false;
							break;
					}
				}
			}
		}

		UpdatesAvailable _UpdatesAvailable;
		internal UpdatesAvailable UpdatesAvailable
		{
			get
			{
				return _UpdatesAvailable;
			}
			// Each value cross-fades the shield to its icon. Any value not listed, such as
			// Checking, falls to the default case.
			set
			{
				if (_UpdatesAvailable != value)
				{
					_UpdatesAvailable = value;
					switch (value)
					{
						case UpdatesAvailable.Unknown:
							AnimateSheild(unknownSheildSource);
							break;
						case UpdatesAvailable.None:
							AnimateSheild(noneSheildSource);
							break;
						case UpdatesAvailable.New:
							AnimateSheild(newSheildSource);
							break;
						case UpdatesAvailable.Important:
							AnimateSheild(importantSheildSource);
							break;
						default:
							AnimateSheild(checkingSheildSource);
							break;
					}
				}
			}
		}

		bool _SidePanelShown;
		public bool SidePanelShown
		{
			get
			{
				return _SidePanelShown;
			}
			set
			{
				if (_SidePanelShown != value)
				{
					_SidePanelShown = value;
					// 140 stars opens the side panel beside the other columns, and 0 collapses it.
					if (value)
						AnimateSide(new GridLength(140, GridUnitType.Star), null, false);
					else
						AnimateSide(new GridLength(0, GridUnitType.Star), null, false);
				}
			}
		} 

		#endregion Plug Computer

		#region Check For Updates

		/// <summary>
		/// Static, so the list is shared by every UpdatesWindow. It is cleared at the start of each
		/// check.
		/// </summary>
		static List<UpdateInfo> Updates = new List<UpdateInfo>();

		public const string updateServer = "http://www.w3schools.com/XML/note.xml";
		/// <summary>
		/// Resets the list, the status and the shield on the UI thread before the request starts,
		/// so the button is disabled during the check.
		/// </summary>
		private void CheckForUpdates()
		{
			Updates.Clear();
			Status = UpdateStatus.Connecting;
			SidePanelShown = false;
			UpdatesAvailable = UpdatesAvailable.Checking;

			try
			{
				WebRequest request = WebRequest.Create(updateServer);
				// This callback runs on a worker thread. Each Thread.Sleep holds that thread one
				// second before the next stage is shown.
				request.BeginGetResponse(delegate(IAsyncResult result)
				{
					try
					{
						var response = request.EndGetResponse(result);
						Stream stream = response.GetResponseStream();
						Thread.Sleep(1000);
						Dispatcher.Invoke(new Action(delegate { Status = UpdateStatus.Communicating; }));
						try
						{
							var available = ReadUpdates(stream);
							Thread.Sleep(1000);
							Dispatcher.Invoke(new Action(delegate
							{
								updatesPanel.Items.Clear();
								foreach (UpdateInfo info in Updates)
								{
									StackPanel panel = new StackPanel();
									ListViewItem item = new ListViewItem { Content = panel, Tag = info };
									updatesPanel.Items.Add(item);
									panel.Children.Add(new TextBlock { Text = info.Name, FontWeight = FontWeights.Bold });
									panel.Children.Add(new TextBlock { Text = info.Description });
									// Set inside the loop, so the panel opens only when at least
									// one update was read. Repeated sets are ignored by the
									// setter.
									SidePanelShown = true;
								}
								UpdatesAvailable = available;
								Status = UpdateStatus.None;
							}));
						}
						finally
						{
							// The stream is closed even if reading the updates or filling the
							// panel throws.
							stream.Close();
						}
					}
					catch (Exception ex)
					{
						// Any failure in the response or read path shows its message in the side
						// panel and resets Status. UpdatesAvailable is left unchanged.
						Dispatcher.Invoke(new Action(delegate
						{
							SidePanelShown = true;
							updatesPanel.Items.Add(new TextBlock { TextWrapping = TextWrapping.Wrap, Text = ex.Message });
							Status = UpdateStatus.None;
						}));
					}
				}, null);
			}
			catch (Exception ex)
			{
				// A synchronous failure from Create or BeginGetResponse is already on the UI
				// thread, so no Invoke is needed.
				SidePanelShown = true;
				updatesPanel.Items.Add(new TextBlock { TextWrapping = TextWrapping.Wrap, Text = ex.Message });
				Status = UpdateStatus.None;
			}
		}

		/// <summary>
		/// Adds two fixed entries, then one entry whose description is the whole response body as
		/// text. It always reports None. Closing the reader also closes the stream.
		/// </summary>
		UpdatesAvailable ReadUpdates(Stream stream)
		{
			Updates.Add(new UpdateInfo { Name = "My Update", Description = "desc" });
			Updates.Add(new UpdateInfo { Name = "Onther Update", Description = "desc2" });

			StreamReader reader = new StreamReader(stream);
			Updates.Add(new UpdateInfo { Name = updateServer, Description = reader.ReadToEnd() });
			reader.Close();
			return UpdatesAvailable.None;
		} 
		#endregion

		public UpdatesWindow()
		{
			InitializeComponent();
		}
		
		private void doneButton_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		private void Window_Closing(object sender, CancelEventArgs e)
		{
			// When exactly two windows are open, it clears HelpWindow's cancel field and then
			// closes that window.
			if (App.Current.Windows.Count == 2)
			{
				App.HelpWindow.cancel = false;
				App.HelpWindow.Close();
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// A transparent background lets the extended glass show only when FillGlass reports
			// success.
			if (GlassExtender.FillGlass(this))
			{
				this.Background = System.Windows.Media.Brushes.Transparent;
				GlassExtender.SubscribeEvents(this);
			}
		}

		private void updateButton_Click(object sender, RoutedEventArgs e)
		{
			CheckForUpdates();
		}
	}
}
