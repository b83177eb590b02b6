/*
 * Code-behind of the application's main window: it connects the shared UICommands state
 * (documents, layers, colours, current tool, focus) to the window's controls and handles the
 * routed commands bound to the window. Window_Loaded runs the setup, subscribing to UICommands
 * events before the default colours are assigned so that those first changes already reach the
 * colour rectangles. The orb menu shows one active element at a time through ActiveOrbMenuElement,
 * and the locked flag pins it. Most command handlers either pin their menu item there or, when
 * given AutoUICommand.locateObject, only animate it with DrawAttention. The zoom slider holds the
 * base-10 logarithm of the focused document's zoom, the status bar stands in for message boxes
 * through ShowMessage, and IsGlassMode switches between a glass look and a solid look.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Media.Animation;
using System.Speech.Recognition;
using System.Reflection;
using GarviTo.MDIHosting;
using GarviTo.MediaMaster.Tools;
using GarviTo.MediaMaster.UI.Help;
using GarviTo.MediaMaster.PEffects;

namespace GarviTo.MediaMaster.UI
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window, IGlassExtendable
	{

		/// <summary>
		/// Overrides WindowState's metadata for this type so that every change of state reaches
		/// MainWindow_WindowStateChanged and from there MaximizedChanged; the default stays Normal,
		/// and each change also invalidates measure.
		/// </summary>
		static MainWindow()
		{
			WindowStateProperty.OverrideMetadata(typeof(MainWindow), new FrameworkPropertyMetadata(WindowState.Normal, FrameworkPropertyMetadataOptions.AffectsMeasure, MainWindow_WindowStateChanged));
		}

		/// <summary>
		/// Static callback registered by the static constructor; it forwards to the instance
		/// through IGlassExtendable, which this class implements.
		/// </summary>
		private static void MainWindow_WindowStateChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			(obj as IGlassExtendable).MaximizedChanged();
		}
		/// <summary>
		/// Set only while UICommands_FocusedDocumentChanged activates a document window, so that
		/// mdiParent_ChildrenChanged ignores any children change raised by that activation and does
		/// not redo its selection reset.
		/// </summary>
		private bool ignoreMDIChanges = false;

		/// <summary>
		/// Created by InitializeSpeachRecognition and null until then.
		/// </summary>
		private SpeechRecognizer recognizer = null;
		/// <summary>
		/// Step used by ZoomIn and ZoomOut. The slider holds log10 of the zoom, so adding this step
		/// multiplies the zoom by ten raised to this value, and subtracting it divides by the same
		/// factor.
		/// </summary>
		private const double zoomAmount = 0.0881647993;

		#region Orb Menu Variables
		/// <summary>
		/// Raised while the colour picker writes into colorValueEditor, so that colorValueEditor's
		/// own handlers skip that echo instead of writing the colour back to the picker and the
		/// preview.
		/// </summary>
		private bool colorPickerSet = false;
		/// <summary>
		/// Backing field of ActiveOrbMenuElement; null means no item is active and the recent-items
		/// panel is the one shown.
		/// </summary>
		private FrameworkElement _ActiveOrbMenuElement;
		/// <summary>
		/// While true, hovering over the orb menu and leaving it no longer change the active
		/// element; clicks, commands and closing the menu still do.
		/// </summary>
		private bool locked = false;
		#endregion

		/// <summary>
		/// App.MainWindow is set before InitializeComponent, so it already points here while the
		/// XAML is loaded and its handlers are attached.
		/// </summary>
		public MainWindow()
		{
			App.MainWindow = this;
			this.InitializeComponent();
		}


		/// <summary>
		/// The order matters. The help window must exist before help commands or closing use it.
		/// SubscribeToBackEvents must run before InitializeColors so that the default colours
		/// assigned there reach the two colour rectangles. ResetMessage runs last and puts the
		/// status bar into its idle Ready state.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{



			InitializeWindows();
			// Searcher_DoneChanged keeps the search button images and the orb lock in step with
			// the search state.
			Searcher.DoneChanged += new EventHandler(Searcher_DoneChanged);

			InitializeGlass();
			InitializeTools();

			SubscribeToBackEvents();
			LoadEffect();

			InitializeColors();
			ResetMessage();

		}

		/// <summary>
		/// Registers the effects that EffectsEditor offers; each call appends another instance of
		/// each effect to the shared list.
		/// </summary>
		private void LoadEffect()
		{
			EffectsEditor.AllUsableEffects.Add(new DropShadowPEffect());
			EffectsEditor.AllUsableEffects.Add(new BlurPEffect());
			EffectsEditor.AllUsableEffects.Add(new BandedSwirlPEffect());
			EffectsEditor.AllUsableEffects.Add(new BloomPEffect());
		}



		/// <summary>
		/// Builds a speech grammar whose phrases are the Text of each command bound to this window;
		/// the recognizer then calls recognizer_SpeechRecognized for each phrase it hears. Each
		/// binding's command must be a RoutedUICommand, or the cast yields null and reading Text
		/// throws.
		/// </summary>
		private void InitializeSpeachRecognition()
		{
			this.recognizer = new SpeechRecognizer();

			Choices commands = new Choices();
			foreach (CommandBinding cb in this.CommandBindings) commands.Add((cb.Command as RoutedUICommand).Text);

			recognizer.LoadGrammarAsync(new Grammar(new GrammarBuilder(commands)));
			recognizer.SpeechRecognized += new EventHandler<SpeechRecognizedEventArgs>(recognizer_SpeechRecognized);
		}

		/// <summary>
		/// Executes, with a null parameter, each bound command whose Text equals the recognized
		/// phrase exactly; a phrase that matches several bindings runs all of them.
		/// </summary>
		void recognizer_SpeechRecognized(object sender, SpeechRecognizedEventArgs e)
		{
			foreach (CommandBinding cb in this.CommandBindings) if ((cb.Command as RoutedUICommand).Text == e.Result.Text) cb.Command.Execute(null);
		}
		/// <summary>
		/// The help window is created here and kept in App.HelpWindow; the help commands and
		/// Window_Closing use it from then on.
		/// </summary>
		private static void InitializeWindows()
		{
			App.HelpWindow = new HelpWindow();
		}

		/// <summary>
		/// Connects the shared UICommands lists and events to this window. The document list drives
		/// both the MDI area and the layers panel, and the selection lists keep each item's
		/// IsSelected flag in step with list membership.
		/// </summary>
		private void SubscribeToBackEvents()
		{
			#region command events
			UICommands.Color1Changed += new EventHandler(Color1_FakeChangedUI);
			UICommands.Color2Changed += new EventHandler(Color2_FakeChangedUI);

			UICommands.AllDocuments.ItemAdded += new EventList<Document>.ListEventHandler(AllDocuments_ItemAdded);
			UICommands.AllDocuments.ItemRemoved += new EventList<Document>.ListEventHandler(AllDocuments_ItemRemoved);
			UICommands.AllDocuments.ItemsCleared += new EventHandler(AllDocuments_ItemsCleared);
			UICommands.AllDocuments.ItemSet += new EventList<Document>.ListEventHandler(AllDocuments_ItemSet);

			UICommands.SelectedDocuments.ItemAdded += new EventList<Document>.ListEventHandler(SelectedDocuments_ItemAdded);
			UICommands.SelectedDocuments.ItemRemoved += new EventList<Document>.ListEventHandler(SelectedDocuments_ItemRemoved);

			UICommands.SelectedLayers.ItemAdded += new EventList<Layer>.ListEventHandler(SelectedLayers_ItemAdded);
			UICommands.SelectedLayers.ItemRemoved += new EventList<Layer>.ListEventHandler(SelectedLayers_ItemRemoved);

			UICommands.FocusedDocumentChanged += new EventHandler(UICommands_FocusedDocumentChanged);
			UICommands.FocusedLayerChanged += new EventHandler(UICommands_FocusedLayerChanged);
			UICommands.CurrentToolChanged += new EventHandler(UICommands_CurrentToolChanged);
			#endregion
		}

		/// <summary>
		/// Each layer added to or removed from SelectedLayers is marked through ILayersWindowItem,
		/// so every selectable layer must implement that interface.
		/// </summary>
		private void SelectedLayers_ItemRemoved(object sender, EventList<Layer>.ListEventArgs e)
		{
			(e.Item as ILayersWindowItem).IsSelected = false;
		}

		private void SelectedLayers_ItemAdded(object sender, EventList<Layer>.ListEventArgs e)
		{
			(e.Item as ILayersWindowItem).IsSelected = true;
		}

		/// <summary>
		/// Documents are marked the same way as layers, so each selectable document must implement
		/// ILayersWindowItem as well.
		/// </summary>
		private void SelectedDocuments_ItemRemoved(object sender, EventList<Document>.ListEventArgs e)
		{
			(e.Item as ILayersWindowItem).IsSelected = false;
		}

		private void SelectedDocuments_ItemAdded(object sender, EventList<Document>.ListEventArgs e)
		{
			(e.Item as ILayersWindowItem).IsSelected = true;
		}

		void UICommands_FocusedLayerChanged(object sender, EventArgs e)
		{
			// Focusing a layer always moves document focus to the layer's owner. A deleted layer
			// leaves focus with no layer.
			if (UICommands.FocusedLayer != null) UICommands.FocusedDocument = UICommands.FocusedLayer.Parent;
		}

		/// <summary>
		/// For example, a zoom of 2 puts the slider at about 0.301. Setting the slider raises
		/// zoomSlider_ValueChanged, which writes 10 to that power back to the same document. The
		/// loop then activates the first document window that shows the focused document and is not
		/// already active, and it stops there.
		/// </summary>
		void UICommands_FocusedDocumentChanged(object sender, EventArgs e)
		{
			// The zoom slider shows the focused document's zoom.
			if (UICommands.FocusedDocument != null) this.zoomSlider.Value = Math.Log10(UICommands.FocusedDocument.Zoom);
			// ignoreMDIChanges wraps Activate so that a ChildrenChanged raised by the activation
			// does not rerun the selection reset in mdiParent_ChildrenChanged.
			foreach (DocumentWindow dw in this.mdiParent.Children) if (dw.Document == UICommands.FocusedDocument && !dw.IsActive)
				{
					ignoreMDIChanges = true;
					dw.Activate();
					ignoreMDIChanges = false;
					return;
				}
		}
		private void TestLoad()
		{
			AddBasicColors();

			this.mdiParent.Children.Add(new MDIChild() { Header = "my Window", Icon = new Image() { Source = AutoUICommand.GetImage("Icons/MediaMasterfile.ico") } });
			this.mdiParent.Children.Add(new MDIChild() { Header = "my Other Window", Icon = "M" });
		}
		/// <summary>
		/// The help window's cancel flag is cleared before it is closed. Then every other open
		/// window of the application is closed, with any exception from one of them ignored, and
		/// this window is hidden.
		/// </summary>
		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			App.HelpWindow.cancel = false;
			App.HelpWindow.Close();

			foreach (Window win in Application.Current.Windows)
			{
				if(win == this)continue;
				try
				{
					win.Close();
				}
				catch
				{
				}


			}
			this.Hide();
		}

		/// <summary>
		/// HelloChanged is raised, with a null sender because the property is static, only when a
		/// different value is assigned; assigning the current value does nothing.
		/// </summary>
		public static int Hello
		{
			get { return _Hello; }
			set
			{
				if (_Hello != value)
				{
					_Hello = value;
					OnHelloChanged(EventArgs.Empty);
				}
			}
		}
		static int _Hello = 0;
		public static event EventHandler HelloChanged;
		private static void OnHelloChanged(EventArgs e)
		{
			if (HelloChanged != null)
				HelloChanged(null, e);
		}

		/// <summary>
		/// Fills the swatch list, binds both swatch views, and sets the defaults: Color1 black and
		/// Color2 a white pen one unit wide. Those assignments raise Color1Changed and
		/// Color2Changed, which paint the rectangles through the FakeChangedUI handlers.
		/// </summary>
		private void InitializeColors()
		{
			AddBasicColors();
			this.swatches.Swatches = Swatch.Swatches;
			this.recentSwatches.Swatches = Swatch.RecentSwatches;
			this.recentSwatches.ConvertToStackPanel();

			UICommands.Color1 = Brushes.Black;
			UICommands.Color2 = new Pen(Brushes.White, 1);

			this.colorPicker.Color = this.colorValueEditor.Color = Colors.Black;
		}

		/// <summary>
		/// Adds one swatch for each public static property of Brushes, named after the property;
		/// each call appends a full set.
		/// </summary>
		private static void AddBasicColors()
		{
			PropertyInfo[] brushes = typeof(Brushes).GetProperties();
			foreach (PropertyInfo prop in brushes)
			{
				Swatch.Swatches.Add(new Swatch() { Name = prop.Name, Brush = prop.GetValue(null, null) as Brush });
			}
		}

		/// <summary>
		/// Commits the picker's colour. colorValueEditor is updated under the colorPickerSet guard
		/// so that its handlers stay quiet, and the colour becomes a new SolidColorBrush for
		/// whichever colour rectangle is active.
		/// </summary>
		private void colorPicker_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			colorPickerSet = true;
			this.SelectedBrush = new SolidColorBrush(this.colorValueEditor.Color = this.colorPicker.Color);
			colorPickerSet = false;
		}

		/// <summary>
		/// When the change came from the picker, the guard skips it. Otherwise the editor's colour
		/// becomes the selected brush and is copied back to the picker.
		/// </summary>
		private void colorValueEditor_ValueAccepted(object sender, EventArgs e)
		{
			if (!colorPickerSet)
			{
				this.SelectedBrush = new SolidColorBrush(this.colorValueEditor.Color);
				this.colorPicker.Color = this.colorValueEditor.Color;
			}
		}

		/// <summary>
		/// Live preview while the picker is being dragged: only the visible fill changes, and
		/// UICommands is left alone until the mouse button is released.
		/// </summary>
		private void colorPicker_ColorChanged(object sender, RoutedEventArgs e)
		{
			colorPickerSet = true;
			this.PreviewBrush = new SolidColorBrush(this.colorValueEditor.Color = this.colorPicker.Color);
			colorPickerSet = false;
		}
		/// <summary>
		/// The active colour is the rectangle that comes later in topBarPanel's children, and
		/// clicking a rectangle moves it to the end. PreviewBrush reads and writes only that
		/// rectangle's fill, while SelectedBrush reads and writes the UICommands colour behind it.
		/// </summary>
		private Brush PreviewBrush
		{
			get { if (this.topBarPanel.Children.IndexOf(this.color1) > this.topBarPanel.Children.IndexOf(this.color2)) return this.color1.Fill; else return this.color2.Fill; }
			set { if (this.topBarPanel.Children.IndexOf(this.color1) > this.topBarPanel.Children.IndexOf(this.color2)) this.color1.Fill = value; else this.color2.Fill = value; }
		}
		/// <summary>
		/// Color2 is stored as a Pen, so a brush assigned to it is wrapped in a new pen one unit
		/// wide, and reading it returns the pen's brush.
		/// </summary>
		private Brush SelectedBrush
		{
			get { if (this.topBarPanel.Children.IndexOf(this.color1) > this.topBarPanel.Children.IndexOf(this.color2)) return UICommands.Color1; else return UICommands.Color2.Brush; }
			set { if (this.topBarPanel.Children.IndexOf(this.color1) > this.topBarPanel.Children.IndexOf(this.color2)) UICommands.Color1 = value; else UICommands.Color2 = new Pen(value, 1); }
		}

		/// <summary>
		/// Previews the value editor's colour and copies it to the picker, unless the change was
		/// the picker's own echo.
		/// </summary>
		void colorValueEditor_ColorChanged(object sender, RoutedEventArgs e)
		{
			if (!colorPickerSet) this.PreviewBrush = new SolidColorBrush(this.colorPicker.Color = this.colorValueEditor.Color);
		}

		/// <summary>
		/// These two handlers keep the rectangles in step with UICommands whatever changed the
		/// colour, including drops, swaps and the reset to defaults.
		/// </summary>
		void Color1_FakeChangedUI(object sender, EventArgs e)
		{
			this.color1.Fill = UICommands.Color1;
		}

		void Color2_FakeChangedUI(object sender, EventArgs e)
		{
			this.color2.Fill = UICommands.Color2.Brush;
		}
		/// <summary>
		/// Moving the rectangle to the end of topBarPanel makes it the active one for PreviewBrush
		/// and SelectedBrush. Capturing the mouse lets colorView_MouseMove start a drag once the
		/// pointer leaves the rectangle.
		/// </summary>
		private void color2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.topBarPanel.Children.Remove(this.color2);
			this.topBarPanel.Children.Add(this.color2);

			this.color2.CaptureMouse();
		}

		private void color1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			this.topBarPanel.Children.Remove(this.color1);
			this.topBarPanel.Children.Add(this.color1);

			this.color1.CaptureMouse();
		}

		private void switchColorsButton_Click(object sender, RoutedEventArgs e)
		{
		
		}
		private void setDefaultColorsButton_Click(object sender, RoutedEventArgs e)
		{
		
		}

		private void setColorBlack_Click(object sender, RoutedEventArgs e)
		{
			this.SelectedBrush = Brushes.Black;
		}

		private void setColorWhite_Click(object sender, RoutedEventArgs e)
		{
			this.SelectedBrush = Brushes.White;
		}

		private void setColorTransparent_Click(object sender, RoutedEventArgs e)
		{
			this.SelectedBrush = Brushes.Transparent;
		}

		/// <summary>
		/// Picking from the recent list does not reorder it; only swatches_SwatchPicked moves a
		/// swatch to the front.
		/// </summary>
		private void recentSwatches_SwatchPicked(object sender, Swatch swatch)
		{
			this.SelectedBrush = swatch.Brush;
		}

		/// <summary>
		/// The swatch is removed before it is inserted, so it appears only once in the recent list.
		/// For example, a swatch already at index 2 moves to index 0 instead of being added a
		/// second time.
		/// </summary>
		private void swatches_SwatchPicked(object sender, Swatch swatch)
		{
			this.SelectedBrush = swatch.Brush;
			if (Swatch.RecentSwatches.Contains(swatch)) Swatch.RecentSwatches.Remove(swatch);
			Swatch.RecentSwatches.Insert(0, swatch);
		}

		/// <summary>
		/// The stops are cloned so that the committed brush holds its own collection, separate from
		/// the one the editor keeps changing.
		/// </summary>
		private void gradientEditor_GradientChanged(object sender, EventArgs e)
		{
			this.SelectedBrush = new LinearGradientBrush(this.gradientEditor.GradientStops.Clone());
		}

		private void gradientEditor_PreviewGradientChanged(object sender, EventArgs e)
		{
			this.PreviewBrush = new LinearGradientBrush(this.gradientEditor.GradientStops.Clone());
		}

		/// <summary>
		/// On cancel the visible fill goes back to the committed colour.
		/// </summary>
		private void gradientEditor_PreviewCanceled(object sender, EventArgs e)
		{
			this.PreviewBrush = this.SelectedBrush;
		}

		/// <summary>
		/// Fill that the target rectangle had before a drag began previewing on it; null while no
		/// drag preview is in progress.
		/// </summary>
		private Brush dragPreBrush = null;

		/// <summary>
		/// Commits a dropped brush to the UICommands colour behind the target rectangle, which then
		/// repaints through its change handler. Clearing dragPreBrush ends the preview without
		/// restoring the old fill.
		/// </summary>
		private void colorView_Drop(object sender, DragEventArgs e)
		{
			Rectangle rect = sender as Rectangle;
			Brush theBrush = new DragDropData(e.Data).Brush;
			// Data with no brush, such as text or a file, changes neither colour.
			if (theBrush == null) return;

			if (rect == this.color1) UICommands.Color1 = theBrush;
			else UICommands.Color2 = new Pen(theBrush, 1);
			this.dragPreBrush = null;
		}

		/// <summary>
		/// Returns early while a preview is active, so the preview fill is never saved as the
		/// original.
		/// </summary>
		private void colorView_DragEnter(object sender, DragEventArgs e)
		{
			if (dragPreBrush != null) return;
			Rectangle rect = sender as Rectangle;

			dragPreBrush = rect.Fill;
			DragDropData data = new DragDropData(e.Data);
			if (data.ContainsBrush) rect.Fill = data.Brush;
			else
			{
				// The saved fill is cleared so that the next DragEnter starts fresh, and the drag
				// is not taken.
				this.dragPreBrush = null;
				e.Effects = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Restores the saved fill if a preview was shown, then ends the preview.
		/// </summary>
		private void colorView_DragLeave(object sender, DragEventArgs e)
		{
			Rectangle rect = sender as Rectangle;
			if (this.dragPreBrush != null) rect.Fill = this.dragPreBrush;

			this.dragPreBrush = null;
		}

		private void colorView_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			Rectangle rect = sender as Rectangle;
			rect.ReleaseMouseCapture();
		}

		/// <summary>
		/// A drag begins only while the rectangle holds the mouse capture taken in its
		/// MouseLeftButtonDown and the pointer has left its bounds. It carries a clone of the fill,
		/// so the drop target does not share the source's brush.
		/// </summary>
		private void colorView_MouseMove(object sender, MouseEventArgs e)
		{
			Rectangle rect = sender as Rectangle;
			if (rect.IsMouseCaptured && !new Rect(rect.RenderSize).Contains(e.GetPosition(rect)))
			{
				DragDropData dragData = new DragDropData();
				dragData.Brush = rect.Fill.Clone();
				DragDrop.DoDragDrop(rect, dragData, DragDropEffects.Copy);
			}
		}

		/// <summary>
		/// Each new document gets its own DocumentWindow, appended to the MDI children.
		/// </summary>
		private void AllDocuments_ItemAdded(object sender, EventList<Document>.ListEventArgs e)
		{
			this.mdiParent.Children.Add(new DocumentWindow() { Document = e.Item });
			// The layers list holds one item per document, in the order of AllDocuments.
			this.layersPanel.Children.Insert(e.Index, new LayersWindowItem() { Item = e.Item });
		}
		/// <summary>
		/// Keeps the layers panel aligned with AllDocuments by removing the item at the same index.
		/// </summary>
		private void AllDocuments_ItemRemoved(object sender, EventList<Document>.ListEventArgs e)
		{
			this.layersPanel.Children.RemoveAt(e.Index);
		}
		/// <summary>
		/// A document replaced in AllDocuments reuses the existing layers item at that index.
		/// </summary>
		void AllDocuments_ItemSet(object sender, EventList<Document>.ListEventArgs e)
		{
			(this.layersPanel.Children[e.Index] as LayersWindowItem).Item = e.Item;
		}
		void AllDocuments_ItemsCleared(object sender, EventArgs e)
		{
			this.layersPanel.Children.Clear();
		}

		/// <summary>
		/// Any mouse capture a check box takes is released at once.
		/// </summary>
		private void CheckBox_GotMouseCapture(object sender, MouseEventArgs e)
		{
			(sender as CheckBox).ReleaseMouseCapture();
		}

		private void ExitMenuItem_Click(object sender, RoutedEventArgs e)
		{
			Application.Current.Shutdown();
		}

		private void MenuItem_SubmenuOpened(object sender, RoutedEventArgs e)
		{
			MessageBox.Show("");
		}

		/// <summary>
		/// Makes the hovered element the active orb menu item unless an item is locked, the hovered
		/// MenuItem's command cannot run now, or the element is saveGrid and Save cannot run. The
		/// element's Tag must hold its settings panel, as setOrbMenuItemVisualState requires.
		/// </summary>
		private void orbMenuItem_MouseOver(object sender, RoutedEventArgs e)
		{
			if (locked) return;
			if (sender is MenuItem && (sender as MenuItem).Command != null && !(sender as MenuItem).Command.CanExecute(null)) return;
			if (sender == this.saveGrid && !SaveCommand.Command.CanExecute(null)) return;
			FrameworkElement element = sender as FrameworkElement;
			ActiveOrbMenuElement = element;
		}

		/// <summary>
		/// Switching the active element hides the old element's settings panel and shows the new
		/// one's. Null stands for the recent-items panel, so clearing the element shows that panel
		/// again. Assigning the current element does nothing.
		/// </summary>
		public FrameworkElement ActiveOrbMenuElement
		{
			get { return _ActiveOrbMenuElement; }
			set
			{
				if (_ActiveOrbMenuElement == value) return;
				this.setOrbMenuItemVisualState(_ActiveOrbMenuElement, false);
				_ActiveOrbMenuElement = value;
				setOrbMenuItemVisualState(value, true);
			}
		}


		/// <summary>
		/// Each element's Tag holds its settings panel. That panel is added to
		/// OrbMenuItemSettingsGrid, and subscribed to CancelButtonPressed, only on first use,
		/// because later calls find it already there. For a Panel, the MenuItem at child index 1
		/// carries the checked state. The settings panel fades over 0.2 s to opacity 1 or 0, takes
		/// hits only while shown, and gets OnShown or OnHidden; every settings panel,
		/// recentItemsPanel included, must implement IOrbMenu.
		/// </summary>
		private void setOrbMenuItemVisualState(FrameworkElement element, bool state)
		{
			double opacity = state ? 1 : 0;

			FrameworkElement settings;
			if (element != null)
			{
				settings = element.Tag as FrameworkElement;
				if (!this.OrbMenuItemSettingsGrid.Children.Contains(settings))
				{
					this.OrbMenuItemSettingsGrid.Children.Add(settings);
					(settings as IOrbMenu).CancelButtonPressed += new EventHandler(MainWindow_CancelButtonPressed);
				}
				if (element is MenuItem) (element as MenuItem).IsChecked = state;
				else if (element is Panel && (element as Panel).Children[1] is MenuItem) ((element as Panel).Children[1] as MenuItem).IsChecked = state;
			}
			else settings = this.recentItemsPanel;

			this.AnimateOpacity(settings, 1 - opacity, opacity, 0.2);
			settings.IsHitTestVisible = state;
			if (state) (settings as IOrbMenu).OnShown();
			else (settings as IOrbMenu).OnHidden();
		}

		/// <summary>
		/// The cancel button of a settings panel closes the whole orb menu.
		/// </summary>
		void MainWindow_CancelButtonPressed(object sender, EventArgs e)
		{
			this.orbButton.IsChecked = false;
		}

		/// <summary>
		/// The attached ScrollViewer.IsDeferredScrollingEnabled value serves as each item's lock
		/// mark. Clicking an unmarked item unlocks the current one, makes the clicked item (or its
		/// Grid parent) active through the hover logic, and locks it. Clicking a marked item leaves
		/// it active but unlocked. locked is cleared before the hover call because
		/// orbMenuItem_MouseOver returns early while locked.
		/// </summary>
		private void MenuItem_Click(object sender, RoutedEventArgs e)
		{
			bool lockItem = !ScrollViewer.GetIsDeferredScrollingEnabled(sender as DependencyObject);
			locked = false;
			if (ActiveOrbMenuElement != null) setOrbMenuItemLockedState(ActiveOrbMenuElement, false);
			if ((sender as FrameworkElement).Parent is Grid) orbMenuItem_MouseOver((sender as FrameworkElement).Parent, e);
			else orbMenuItem_MouseOver(sender, e);
			locked = lockItem;
			if (ActiveOrbMenuElement != null) setOrbMenuItemLockedState(sender as FrameworkElement, lockItem);
		}

		/// <summary>
		/// The element is made visible first so that a fade-in can be seen, and Opacity is animated
		/// from its current value to the target. After a fade to 0 the element is collapsed, but
		/// only if its opacity is still 0 when the animation completes.
		/// </summary>
		private void AnimateOpacity(UIElement element, double from, double to, double seconds)
		{
			DoubleAnimation doubleAnimation = new DoubleAnimation();
			doubleAnimation.To = to;
			element.Visibility = Visibility.Visible;
			if (to == 0) doubleAnimation.Completed += delegate(object sender, EventArgs e)
				{
					if (element.Opacity == 0) element.Visibility = Visibility.Collapsed;
				};
			doubleAnimation.Duration = new Duration(TimeSpan.FromSeconds(seconds));
			element.BeginAnimation(Image.OpacityProperty, doubleAnimation);
		}

		/// <summary>
		/// Writes the lock mark that MenuItem_Click reads, either onto a MenuItem or onto the
		/// MenuItem at child index 1 of a Panel. The search button is always left unmarked, so each
		/// click on it counts as a click on an unlocked item.
		/// </summary>
		private void setOrbMenuItemLockedState(FrameworkElement element, bool state)
		{
			if (element is MenuItem) ScrollViewer.SetIsDeferredScrollingEnabled(element as MenuItem, state);
			else if (element is Panel && (element as Panel).Children[1] is MenuItem)
				if ((element as Panel).Children[1] == this.searchButton) ScrollViewer.SetIsDeferredScrollingEnabled(this.searchButton, false);
				else ScrollViewer.SetIsDeferredScrollingEnabled((element as Panel).Children[1], state);
		}

		/// <summary>
		/// A click that lands directly on a MenuItem inside the stack panel is passed to
		/// MenuItem_Click with that item as sender.
		/// </summary>
		private void menuItemStackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			if (Mouse.DirectlyOver is MenuItem) MenuItem_Click(Mouse.DirectlyOver, e);
		}

		private void orbMenu_MouseLeave(object sender, MouseEventArgs e)
		{
			if (!locked) ActiveOrbMenuElement = null;
		}

		private void orbButton_Checked(object sender, RoutedEventArgs e)
		{
			this.orbMenu.Visibility = Visibility.Visible;
			this.searchTextBox.Focus();
		}

		/// <summary>
		/// Closing the orb menu clears every item's lock mark, the active element and the search
		/// text, then hides the menu.
		/// </summary>
		private void orbButton_Unchecked(object sender, EventArgs e)
		{
			locked = false;
			foreach (FrameworkElement item in menuItemStackPanel.Children) setOrbMenuItemLockedState(item, false);

			ActiveOrbMenuElement = null;
			this.searchTextBox.Text = "";
			this.orbMenu.Visibility = Visibility.Hidden;
			this.orbButton.IsChecked = false;
		}

		/// <summary>
		/// The overloads let one name serve handlers with different event signatures.
		/// </summary>
		private void CloseOrbMenu(object sender, EventArgs e)
		{
			this.orbButton.IsChecked = false;
		}
		private void CloseOrbMenu(object sender, SizeChangedEventArgs e)
		{
			this.orbButton.IsChecked = false;
		}

		/// <summary>
		/// A mouse press closes the menu only when it falls outside the orb menu.
		/// </summary>
		private void CloseOrbMenu(object sender, MouseButtonEventArgs e)
		{
			if (!this.orbMenu.IsMouseOver) this.orbButton.IsChecked = false;
		}

		private void OrbMenuCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.OriginalSource == orbButton) return;
			// When the classic menu is visible the File submenu is toggled; when it is hidden the
			// orb menu is toggled. A command raised by the orb button itself is ignored, because
			// the button's own toggle already handles it.
			if (classicMenu.IsVisible) fileMenu.IsSubmenuOpen = !fileMenu.IsSubmenuOpen;
			else orbButton.IsChecked = !orbButton.IsChecked.Value;
		}

		private void OrbMenuCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		/// <summary>
		/// With AutoUICommand.locateObject as the parameter, the command only draws attention to
		/// its menu item; otherwise the orb menu opens with that item locked. The commands below
		/// follow the same pattern.
		/// </summary>
		private void NewCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			FrameworkElement item = this.newMenuItem;

			if (e.Parameter == AutoUICommand.locateObject) DrawAttention(this.newMenuItem);
			else SetLockedItem(item, e);
		}
		/// <summary>
		/// A command raised by the item itself is skipped; only commands coming from elsewhere lock
		/// the item here.
		/// </summary>
		private void SetLockedItem(FrameworkElement item, ExecutedRoutedEventArgs e)
		{
			if (e.OriginalSource == item) return;
			SetLockedItem(item);
		}

		/// <summary>
		/// Opens the orb menu and pins the item. The previous item's mark is cleared, the item
		/// becomes active, and locked is set afterwards so that hovering and leaving the menu no
		/// longer replace it. A null item leaves the recent-items panel showing, locked.
		/// </summary>
		private void SetLockedItem(FrameworkElement item)
		{
			if (ActiveOrbMenuElement != null) setOrbMenuItemLockedState(ActiveOrbMenuElement, false);
			orbButton.IsChecked = true;
			locked = false;
			ActiveOrbMenuElement = item;
			locked = true;
			if (item != null) setOrbMenuItemLockedState(item, true);
		}

		private void NewCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void OpenCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Parameter == AutoUICommand.locateObject) DrawAttention(this.openMenuItem);
			else SetLockedItem(this.openMenuItem, e);
		}

		private void OpenCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		/// <summary>
		/// The accepted picture becomes a new focused document of its size as shown, holding it
		/// as one raster layer. It is not given as the window's filename, so closing never
		/// overwrites it.
		/// </summary>
		private void openFileBrowser_AcceptButtonPressed(object sender, EventArgs e)
		{
			string file = (sender as FileBrowser).SelectedFile;
			BitmapSource image;
			try
			{
				// Any failure to load the preview, or to cast it to a BitmapSource, is reported in
				// the status bar and nothing is opened.
				image = (BitmapSource)UICommands.GetPreview(file);
			}
			catch (Exception)
			{
				ShowMessage(file + " cannot be opened as a picture.", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, null);
				return;
			}
			// The file name without its folders names both the document and its only layer.
			string name = System.IO.Path.GetFileName(file);
			NewDocumentInfo info = new NewDocumentInfo()
			{
				Name = name,
				DpiHeight = 96,
				DpiWidth = 96,
				Width = new Measurment() { Amount = image.Width, Unit = Unit.Pixel },
				Height = new Measurment() { Amount = image.Height, Unit = Unit.Pixel }
			};
			StandardDocument doc = new StandardDocument(info);
			doc.Children.Add(new RasterLayer() { Name = name, Source = image });
			UICommands.AllDocuments.Add(doc);
			UICommands.FocusedDocument = doc;
			this.orbButton.IsChecked = false;
		}

		/// <summary>
		/// Save has no separate path: it runs SaveAsCommand, which opens the orb menu on the save
		/// panel.
		/// </summary>
		private void SaveCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Parameter == AutoUICommand.locateObject) DrawAttention(this.saveGrid);
			else
			{
				this.SaveAsCommand.Command.Execute(null);
			}
		}
		private void SaveCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = UICommands.FocusedDocument != null;
		}

		/// <summary>
		/// Locating animates saveAsMenuItem, while running the command locks saveGrid.
		/// </summary>
		private void SaveAsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Parameter == AutoUICommand.locateObject) DrawAttention(this.saveAsMenuItem);
			else SetLockedItem(this.saveGrid, e);
		}

		private void SaveAsCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = UICommands.FocusedDocument != null;
		}

		/// <summary>
		/// Writes the focused document to the accepted path, which its window then saves to.
		/// </summary>
		private void saveFileBrowser_AcceptButtonPressed(object sender, EventArgs e)
		{
			// Every document window showing the focused document takes the new path as its
			// Filename.
			string file = (sender as FileBrowser).SelectedFile;
			UICommands.FocusedDocument.Save(file);
			foreach (DocumentWindow dw in this.mdiParent.Children) if (dw.Document == UICommands.FocusedDocument) dw.Filename = file;
			this.orbButton.IsChecked = false;
		}

		/// <summary>
		/// A parameter of preview or quick, in any letter case, leaves the orb menu alone; any
		/// other parameter, or none, locks the print item.
		/// </summary>
		private void PrintCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Parameter == AutoUICommand.locateObject) { DrawAttention(this.printMenuItem); return; }
			string parameter = e.Parameter == null ? null : e.Parameter.ToString().ToLower();
			if (parameter != "preview" && parameter != "quick")
				SetLockedItem(this.printMenuItem, e);
		}

		private void PrintCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = UICommands.FocusedDocument != null;
		}
		private void PrintPreview_Executed(object sender, ExecutedRoutedEventArgs e)
		{
		}
		private void PrintPreview_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = UICommands.FocusedDocument != null;
		}

		private void PropertiesCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			SetLockedItem(this.propertiesMenuItem, e);
		}

		private void PropertiesCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = UICommands.FocusedDocument != null;
		}

		private void SettingsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Parameter == AutoUICommand.locateObject) DrawAttention(this.settingsMenuItem);
			else SetLockedItem(this.settingsMenuItem, e);
		}

		private void SettingsCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		/// <summary>
		/// An empty search box pins the search panel. When the box has text, the command instead
		/// unlocks the menu, returns it to the recent-items panel and clears the text.
		/// </summary>
		private void SearchCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Parameter == AutoUICommand.locateObject) DrawAttention(this.searchButton);
			else
			{
				if (String.IsNullOrEmpty(searchTextBox.Text))
				{
					SetLockedItem(this.searchDockPanel, e);
				}
				else
				{
					locked = false;
					ActiveOrbMenuElement = null;
					this.searchTextBox.Text = "";
				}
			}
		}

		private void SearchCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}


		private void ToolsCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Parameter == AutoUICommand.locateObject) DrawAttention(this.toolsMenuItem);
			else SetLockedItem(this.toolsMenuItem, e);
		}

		private void ToolsCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		/// <summary>
		/// Adds one step in log units; for example, the slider moves from 0 (100%) to about 0.088.
		/// CanExecute stops the steps at the slider's Maximum.
		/// </summary>
		private void ZoomInCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Parameter == AutoUICommand.locateObject) DrawAttention(this.zoomSlider);
			else this.zoomSlider.Value += zoomAmount;
		}

		/// <summary>
		/// zoomSlider is null while the XAML is still loading; returning early leaves CanExecute
		/// false until the slider exists.
		/// </summary>
		private void ZoomInCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (this.zoomSlider == null) return;
			e.CanExecute = this.zoomSlider.Value < this.zoomSlider.Maximum;
		}

		private void ZoomOutCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Parameter == AutoUICommand.locateObject) DrawAttention(this.zoomSlider);
			else this.zoomSlider.Value -= zoomAmount;
		}

		private void ZoomOutCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			if (this.zoomSlider == null) return;
			e.CanExecute = this.zoomSlider.Value > this.zoomSlider.Minimum;
		}

		/// <summary>
		/// A slider value of 0 is 10 to the power 0, a zoom of 1, shown as 100%.
		/// </summary>
		private void ZoomNormalCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Parameter == AutoUICommand.locateObject) DrawAttention(this.zoomSlider);
			else this.zoomSlider.Value = 0;
		}

		private void ZoomNormalCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}





		/// <summary>
		/// Cut runs Copy and then Delete with the same arguments.
		/// </summary>
		private void CutCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			CopyCommand_Executed(sender, e);
			DeleteCommand_Executed(sender, e);
		}

		/// <summary>
		/// The same event args are reused, so each result is read before the next call overwrites
		/// it; Cut is allowed only when both Copy and Delete are.
		/// </summary>
		private void CutCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			CopyCommand_CanExecute(sender, e);
			bool canCopy = e.CanExecute;
			DeleteCommand_CanExecute(sender, e);
			bool canDelete = e.CanExecute;

			e.CanExecute = canCopy && canDelete;
		}

		private void CopyCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{

			ShowMessage("Question", MessageBoxButton.OK, MessageBoxImage.Question, MessageBoxResult.OK, null);
		}

		private void CopyCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		/// <summary>
		/// Pastes a clipboard image into the focused raster layer or into a new raster layer. A new
		/// document is created first when the focused document is not a StandardDocument, including
		/// when no document is focused. Clipboard contents without an image are ignored here.
		/// </summary>
		private void PasteCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{

			DragDropData dragData = DragDropData.Clipboard;

			if (dragData.ContainsImage)
			{
				ImageSource image = dragData.Image;
				// Freezing makes the image unmodifiable and usable from other threads.
				image.Freeze();


				StandardDocument doc = null;
				if (!(UICommands.FocusedDocument is StandardDocument))
				{
					// Untitled documents are numbered from newDocuments, so the first is named new
					// Document 0 and the next new Document 1; the size is the image's Width and
					// Height, taken as pixels.
					NewDocumentInfo info = new NewDocumentInfo()
					{
						Name = "new Document " + (newDocuments++),
						DpiHeight = 94,
						DpiWidth = 94,
						Width = new Measurment() { Amount = image.Width, Unit = Unit.Pixel },
						Height = new Measurment() { Amount = image.Height, Unit = Unit.Pixel }
					};
					doc = new StandardDocument(info);
					UICommands.AllDocuments.Add(doc);
					UICommands.FocusedDocument = doc;
				}

				RasterLayer layer;

				// A focused raster layer has its Source replaced; otherwise a new layer is added
				// to the new document or to the focused one.
				if (UICommands.FocusedLayer != null && UICommands.FocusedLayer is RasterLayer) layer = UICommands.FocusedLayer as RasterLayer;
				else
				{
					// Named as New Raster Layer names it, since a layer's name is its search term.
					layer = new RasterLayer() { Name = @"new Raster Layer" };
					if (doc != null)
					{
						layer.Parent = doc;
						doc.Children.Add(layer);
					}
					else
					{
						layer.Parent = UICommands.FocusedDocument;
						UICommands.FocusedDocument.Children.Add(layer);
					}
				}
				layer.Source = image;
			}
		}

		private void PasteCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Locating is allowed whatever the clipboard holds; otherwise Paste is offered when
			// the clipboard holds a brush, an image, files or a pen.
			if (e.Parameter == AutoUICommand.locateObject)
			{
				e.CanExecute = true;
				return;
			}
			DragDropData dragData = DragDropData.Clipboard;

			e.CanExecute = dragData.ContainsBrush || dragData.ContainsImage || dragData.ContainsFiles || dragData.ContainsPen;
		}


		private void DeleteCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
		}

		private void DeleteCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void UndoCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
		}
		private void UndoCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void RedoCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
		}
		private void RedoCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void SelectAllCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
		}

		private void SelectAllCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void SelectNoneCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
		}
		private void SelectNoneCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void SelectInverseCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
		}
		private void SelectInverseCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		/// <summary>
		/// Shows the help window and brings it to the front.
		/// </summary>
		private void HelpWindowCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			App.HelpWindow.Show();
			App.HelpWindow.Activate();
		}
		/// <summary>
		/// If the pointer is over a helpable command source, that source's AutoUICommand opens its
		/// help page and nothing else happens; a source with any other kind of command ends the
		/// handler without help. Otherwise the orb menu closes, and the parameter show opens the
		/// help window, while any other parameter toggles the context menu kept in HelpButton's
		/// Tag.
		/// </summary>
		private void HelpCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			foreach (UIElement element in AutoUICommand.HelpableCommands) if (element.IsMouseOver) if (element is ICommandSource)
					{

						ICommand command = (element as ICommandSource).Command;
						if (command is AutoUICommand)
						{
							ShowHelp(command as AutoUICommand);
						}
						return;
					}

			orbButton.IsChecked = false;
			if (e.Parameter != null && e.Parameter.ToString().ToLower() == "show")
			{
				HelpWindowCommand_Executed(sender, e);
				return;
			}

			ContextMenu menu = HelpButton.Tag as ContextMenu;
			menu.PlacementTarget = HelpButton;
			menu.IsOpen = !menu.IsOpen;
		}

		/// <summary>
		/// Does nothing for a command without a help link.
		/// </summary>
		static public void ShowHelp(AutoUICommand uiCommand)
		{
			if (!String.IsNullOrEmpty(uiCommand.HelpLink))
			{
				App.HelpWindow.Show();
				App.HelpWindow.Activate();
				App.HelpWindow.GoTo(uiCommand.HelpLink);
			}
		}

		private void HelpCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		#region glassImplementation
		/// <summary>
		/// The listed text blocks are the ones whose foreground IsGlassMode switches; the array
		/// must be filled before ActivateGlass, because that call sets IsGlassMode.
		/// </summary>
		private void InitializeGlass()
		{
			this.textBlocksOnGlass = new TextBlock[] { statusText, gradientTitleText, effectsTitleText, zoomText };
			ActivateGlass();
		}

		/// <summary>
		/// Tries to get the inside of the forms window to become visible thorw glas.
		/// </summary>	
		/// <returns>true, if this action worked OK. false, if the hardware could not support this action.</returns>
		public bool ActivateGlass()
		{

			bool success;
			// The glass margins are the fixed sizes of the outer grid columns and rows, with the
			// top margin widened by the classic menu bar's rendered height while that bar is
			// visible. IsGlassMode turns on only when SetGlassMargins reports success, and a
			// failure leaves the mode unchanged.
			if (success = GlassExtender.SetGlassMargins(this, new Thickness(leftColumn.Width.Value, topRow.Height.Value + (this.classicMenuBar.IsVisible ? this.classicMenuBar.RenderSize.Height : 0), rightColumn.Width.Value, bottomRow.Height.Value))) IsGlassMode = true;

			return success;
		}

		/// <summary>
		/// Frees the hole form from glas and shows the background in solid black.
		/// </summary>
		public void DeactivateGlass()
		{
			// Zero margins remove the glass from every edge.
			GlassExtender.SetGlassMargins(this, new Thickness());

			IsGlassMode = false;
		}

		/// <summary>
		/// Backing field of IsGlassMode. It starts false, so the first ActivateGlass that succeeds
		/// runs the glass branch.
		/// </summary>
		private bool _glass;

		/// <summary>
		/// If this value is true, th window is running in mode glass true and the glass is acitve. If it is false, the window in in solidBlack-state.
		/// </summary>
		public bool IsGlassMode
		{
			get
			{
				return _glass;
			}
			set
			{
				// Assigning the same value again does nothing, so headers are wrapped or restored
				// only once per switch.
				if (value != _glass)
				{
					if (value)
					{
						// In glass mode the panels become transparent so the glass shows through,
						// the drag handle is docked once, and the text blocks use textBrush, whose
						// colour MaximizedChanged updates.
						this.Background = Brushes.Transparent;
						this.topBarPanel.Background = Brushes.Transparent;
						this.leftBarGrid.Background = Brushes.Transparent;
						this.statusBar.Background = Brushes.Transparent;
						this.sidePanel.Background = Brushes.Transparent;


						this.visableMenu.Visibility = Visibility.Hidden;
						if (!this.classicMenuBarDock.Children.Contains(this.classicMenuDragHandle)) this.classicMenuBarDock.Children.Add(classicMenuDragHandle);

						foreach (TextBlock text in textBlocksOnGlass)
						{
							text.Foreground = textBrush;
						}
						// Each top-level header is saved in Tag and replaced by a TextBlock with
						// underscores removed, so _File is shown as File in textBrush.
						foreach (MenuItem mi in classicMenu.Items)
						{
							mi.Tag = mi.Header.ToString();
							mi.Header = new TextBlock() { Foreground = textBrush, Text = mi.Header.ToString().Replace("_", "") };
						}
						GlassExtender.SubscribeEvents(this);
					}
					else
					{
						// The solid look restores the theme brushes by resource reference, so
						// later changes to those resources still apply.
						this.Background = Brushes.Black;
						this.topBarPanel.SetResourceReference(Panel.BackgroundProperty, "TitleBrush");
						this.leftBarGrid.SetResourceReference(Panel.BackgroundProperty, "SideBrush");
						this.statusBar.SetResourceReference(Border.BackgroundProperty, "TitleBrush");
						this.sidePanel.SetResourceReference(Panel.BackgroundProperty, "SideBrush");


						this.visableMenu.Visibility = Visibility.Visible;
						this.classicMenuBarDock.Children.Remove(classicMenuDragHandle);

						foreach (TextBlock text in textBlocksOnGlass)
						{
							text.SetResourceReference(TextBlock.ForegroundProperty, "textColor");
						}
						// Headers come back from Tag, or from the TextBlock's text when no
						// original was saved.
						foreach (MenuItem mi in classicMenu.Items)
						{
							if (mi.Tag == null) mi.Header = (mi.Header as TextBlock).Text;
							else mi.Header = mi.Tag;
						}
						GlassExtender.UnsubscribeEvents(this);
					}
					this._glass = value;
				}
			}
		}
		#endregion

		#region isGlassDependentVariables
		TextBlock[] textBlocksOnGlass;
		/// <summary>
		/// One shared brush: changing its Color in MaximizedChanged recolours at once every text
		/// block and menu header that uses it.
		/// </summary>
		SolidColorBrush textBrush = new SolidColorBrush(Colors.Black);
		#endregion

		/// <summary>
		/// Runs on every window state change. Text turns white when the window is maximized and
		/// black otherwise. When the window returns to Normal while in full screen, full screen is
		/// ended with Normal recorded as the state to restore, so IsFullscreen's setter brings back
		/// the saved style and leaves the state at Normal.
		/// </summary>
		public void MaximizedChanged()
		{
			if (this.WindowState == WindowState.Maximized)
			{
				this.textBrush.Color = Colors.White;
			}
			else
			{
				this.textBrush.Color = Colors.Black;
			}
			if (IsFullscreen && WindowState == WindowState.Normal)
			{
				_PreFullscreenState = WindowState;
				IsFullscreen = false;
			}
		}

		/// <summary>
		/// The top glass margin depends on whether the classic menu is shown, so the margins are
		/// recomputed when that changes.
		/// </summary>
		private void classicMenu_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (IsGlassMode) ActivateGlass();
		}

		/// <summary>
		/// Set by every slider change and read by the double-click handler.
		/// </summary>
		bool valueChanged = false;
		/// <summary>
		/// The slider value is a base-10 logarithm: 0 shows 100%, 1 shows 1000%, and -0.5 shows
		/// 31.62%, rounded to two decimals. The same zoom is written to the focused document when
		/// there is one.
		/// </summary>
		private void zoomSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			this.zoomText.Text = Math.Round(Math.Pow(10, e.NewValue) * 100, 2) + "%";
			if (UICommands.FocusedDocument != null) UICommands.FocusedDocument.Zoom = Math.Pow(10, e.NewValue);
			this.valueChanged = true;
		}

		private void zoomSlider_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// The zoom is reset only when the double click did not move the slider. The
			// ValueChanged handler sets valueChanged, and the flag is cleared when a double click
			// begins and after every double click.
			if (e.ClickCount == 2 && !valueChanged) ZoomNormalCommand.Command.Execute(null);
			this.valueChanged = false;
		}

		private void zoomSlider_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			// A change made before this click, by the wheel or a command, does not count.
			if (e.ClickCount == 1) this.valueChanged = false;
		}
		/// <summary>
		/// Receives the result of a status-bar message; ShowMessage stores at most one such
		/// callback at a time.
		/// </summary>
		public delegate void ShowMessageResultsRecievedCallback(MessageBoxResult result);

		private MessageBoxButton messageButton;
		private ShowMessageResultsRecievedCallback messageCallback;

		/// <summary>
		/// Linear blend of each channel, alpha included: amount 0 gives color1, 1 gives color2, and
		/// 0.5 gives the midpoint of each channel.
		/// </summary>
		public static Color MixColors(Color color1, Color color2, float amount)
		{
			return Color.Add(Color.Multiply(Color.Subtract(color2, color1), amount), color1);
		}
		/// <summary>
		/// Shows a message in the status bar instead of a dialog. Buttons 1 to 3 stand for OK or
		/// Yes, Cancel or No, and Cancel, depending on the button set. Hidden buttons also get
		/// zero-width columns, so the shown ones share the space. The button set and callback are
		/// stored for the click handlers, replacing any earlier pending message.
		/// </summary>
		public void ShowMessage(string message, MessageBoxButton button, MessageBoxImage image, MessageBoxResult defaultResult, ShowMessageResultsRecievedCallback callback)
		{
			statusText.Text = message;
			switch (button)
			{
				// With OK alone no button is shown, so the message only informs.
				case MessageBoxButton.OK:
					statusButton1.Visibility = Visibility.Collapsed;
					statusButton1Column.Width = new GridLength(0);
					statusButton1.IsDefault = defaultResult == MessageBoxResult.OK;

					statusButton2.Visibility = Visibility.Collapsed;
					statusButton2Column.Width = new GridLength(0);
					statusButton2.IsDefault = false;

					statusButton3.Visibility = Visibility.Collapsed;
					statusButton3Column.Width = new GridLength(0);
					statusButton3.IsDefault = false;
					break;
				case MessageBoxButton.OKCancel:
					statusButton1.Visibility = Visibility.Visible;
					statusButton1Column.Width = new GridLength(1, GridUnitType.Star);
					statusButton1.Content = "OK";
					statusButton1.IsDefault = defaultResult == MessageBoxResult.OK;

					statusButton2.Visibility = Visibility.Visible;
					statusButton2Column.Width = new GridLength(1, GridUnitType.Star);
					statusButton2.Content = "Cancel";
					statusButton2.IsDefault = defaultResult == MessageBoxResult.Cancel;

					statusButton3.Visibility = Visibility.Collapsed;
					statusButton3Column.Width = new GridLength(0);
					statusButton3.IsDefault = false;
					break;
				case MessageBoxButton.YesNo:
					statusButton1.Visibility = Visibility.Visible;
					statusButton1Column.Width = new GridLength(1, GridUnitType.Star);
					statusButton1.Content = "Yes";
					statusButton1.IsDefault = defaultResult == MessageBoxResult.Yes;

					statusButton2.Visibility = Visibility.Visible;
					statusButton2Column.Width = new GridLength(1, GridUnitType.Star);
					statusButton2.Content = "No";
					statusButton2.IsDefault = defaultResult == MessageBoxResult.No;

					statusButton3.Visibility = Visibility.Collapsed;
					statusButton3Column.Width = new GridLength(0);
					statusButton3.IsDefault = false;
					break;
				case MessageBoxButton.YesNoCancel:
					statusButton1.Visibility = Visibility.Visible;
					statusButton1Column.Width = new GridLength(1, GridUnitType.Star);
					statusButton1.Content = "Yes";
					statusButton1.IsDefault = defaultResult == MessageBoxResult.Yes;

					statusButton2.Visibility = Visibility.Visible;
					statusButton2Column.Width = new GridLength(1, GridUnitType.Star);
					statusButton2.Content = "No";
					statusButton2.IsDefault = defaultResult == MessageBoxResult.No;

					statusButton3.Visibility = Visibility.Visible;
					statusButton3Column.Width = new GridLength(1, GridUnitType.Star);
					statusButton3.Content = "Cancel";
					statusButton3.IsDefault = defaultResult == MessageBoxResult.Cancel;
					break;
				// Any other button value hides all three buttons.
				default:
					statusButton1.Visibility = Visibility.Collapsed;
					statusButton1Column.Width = new GridLength(0);

					statusButton2.Visibility = Visibility.Collapsed;
					statusButton2Column.Width = new GridLength(0);

					statusButton3.Visibility = Visibility.Collapsed;
					statusButton3Column.Width = new GridLength(0);
					break;
			}
			switch (image)
			{
				// Information shares its value with Asterisk, Error and Stop share theirs with
				// Hand, and Warning shares its value with Exclamation, so those values land in
				// these cases too; Exclamation plays no sound.
				case MessageBoxImage.Asterisk:
					System.Media.SystemSounds.Asterisk.Play();
					statusIcon.Source = App.GetImage("Icons/Message/Information.png");
					break;
				case MessageBoxImage.Hand:
					System.Media.SystemSounds.Beep.Play();
					statusIcon.Source = App.GetImage("Icons/Message/Error.png");
					break;
				case MessageBoxImage.Exclamation:
					statusIcon.Source = App.GetImage("Icons/Message/Warning.png");
					break;
				case MessageBoxImage.Question:
					System.Media.SystemSounds.Question.Play();
					statusIcon.Source = App.GetImage("Icons/Message/Help.png");
					break;
				default:
					statusIcon.Source = null;
					break;
			}
			messageButton = button;
			messageCallback = callback;
		}

		/// <summary>
		/// The bar grows to a width of 190 two seconds after the value leaves 0, and shrinks to 0
		/// half a second after the value returns to 0. Each BeginAnimation replaces the one before
		/// it, so work that goes from 0 and back to 0 within two seconds never shows the bar.
		/// </summary>
		private void progressBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{

			if (e.NewValue == 0) progressBar.BeginAnimation(WidthProperty, new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(0.2))) { BeginTime = TimeSpan.FromSeconds(0.5) });
			if (e.OldValue == 0) progressBar.BeginAnimation(WidthProperty, new DoubleAnimation(190, new Duration(TimeSpan.FromSeconds(0.2))) { BeginTime = TimeSpan.FromSeconds(2) });
		}

		/// <summary>
		/// Button 1 means OK or Yes, depending on the stored button set. The callback, if any, gets
		/// the result, and the status bar returns to Ready, which also clears the callback.
		/// </summary>
		private void statusButton1_Click(object sender, RoutedEventArgs e)
		{
			MessageBoxResult result;
			switch (messageButton)
			{
				case MessageBoxButton.OK:
				case MessageBoxButton.OKCancel:
					result = MessageBoxResult.OK;
					break;
				case MessageBoxButton.YesNoCancel:
				case MessageBoxButton.YesNo:
					result = MessageBoxResult.Yes;
					break;
				default:
					result = MessageBoxResult.None;
					break;
			}
			if (messageCallback != null) messageCallback(result);
			this.ResetMessage();
		}
		private void ResetMessage()
		{
			ShowMessage("Ready", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, null);
		}

		/// <summary>
		/// Button 2 means Cancel for OKCancel and No for YesNo and YesNoCancel.
		/// </summary>
		private void statusButton2_Click(object sender, RoutedEventArgs e)
		{
			MessageBoxResult result;
			switch (messageButton)
			{
				case MessageBoxButton.OKCancel:
					result = MessageBoxResult.Cancel;
					break;
				case MessageBoxButton.YesNoCancel:
				case MessageBoxButton.YesNo:
					result = MessageBoxResult.No;
					break;
				default:
					result = MessageBoxResult.None;
					break;
			}
			if (messageCallback != null) messageCallback(result);
			messageCallback = null;
			ShowMessage("Ready", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, null);
		}

		/// <summary>
		/// Button 3 means Cancel only in YesNoCancel.
		/// </summary>
		private void statusButton3_Click(object sender, RoutedEventArgs e)
		{
			MessageBoxResult result;
			switch (messageButton)
			{
				case MessageBoxButton.YesNoCancel:
					result = MessageBoxResult.Cancel;
					break;
				default:
					result = MessageBoxResult.None;
					break;
			}
			if (messageCallback != null) messageCallback(result);
			messageCallback = null;
			ShowMessage("Ready", MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None, null);
		}
		public void InitializeTools()
		{
			this.AddTool(new MoveTool());
		}
		/// <summary>
		/// Each tool gets a 22 by 22 toggle button bound to its activation command and added to the
		/// left bar.
		/// </summary>
		public void AddTool(Tool t)
		{
			ToggleButton button = new ToggleButton() { Width = 22, Height = 22 };
			AutoUICommand.SetCommand(button, t.ActivationCommand as ToolActivationCommand);
			this.leftBarPanel.Children.Add(button);
		}
		void UICommands_CurrentToolChanged(object sender, EventArgs e)
		{
			// Every child of leftBarPanel must be a ToggleButton, since the loop casts each one;
			// the buttons bound to the current tool's activation command end up checked and all
			// others unchecked.
			foreach (ToggleButton tb in leftBarPanel.Children) tb.IsChecked = tb.Command == UICommands.CurrentTool.ActivationCommand;
		}

		private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
		{

		}

		private void Window_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			// Because this is the preview event, any wheel turn over the window changes the zoom,
			// even over other controls. One notch of 120 adds 0.12 in log units, which multiplies
			// the zoom by about 1.32.
			zoomSlider.Value += e.Delta / 1000.0;
		}

		private void Window_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
		}

		/// <summary>
		/// A null Done clears the search lock and shows the search icon, false pins the search
		/// panel and shows the stop icon, and true changes nothing. Dispatcher.Invoke runs each
		/// update on the window's thread and waits for it to finish.
		/// </summary>
		private void Searcher_DoneChanged(object sender, EventArgs e)
		{
			if (!Searcher.Done.HasValue) this.Dispatcher.Invoke(new Action(
					delegate()
					{
						locked = false;
						ActiveOrbMenuElement = null;
						searchButtonStopImage.Visibility = Visibility.Hidden;
						searchButtonSearchImage.Visibility = Visibility.Visible;
					}
				));
			else if (!Searcher.Done.Value) this.Dispatcher.Invoke(new Action(
					delegate()
					{
						if (searchTextBox != ActiveOrbMenuElement) SetLockedItem(searchDockPanel);
						searchButtonSearchImage.Visibility = Visibility.Hidden;
						searchButtonStopImage.Visibility = Visibility.Visible;

					}
				));
		}

		private void searchTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Every edit of the text, including clearing it, is passed on as the search
			// parameters.
			Searcher.Parameters = searchTextBox.Text;
		}

		private void searchButton_Checked(object sender, RoutedEventArgs e)
		{
			this.searchTextBox.Focus();
		}
		private void FullScreenCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			IsFullscreen = !IsFullscreen;
		}
		private bool _IsFullscreen = false;

		/// <summary>
		/// Entering full screen saves the current state and style, removes the border and maximizes
		/// the window. A window that is already maximized is minimized first, so the state really
		/// changes and the window is maximized again without its border. Leaving full screen
		/// restores the saved style and state.
		/// </summary>
		public bool IsFullscreen
		{
			get { return _IsFullscreen; }
			set
			{
				if (_IsFullscreen == value) return;
				_IsFullscreen = value;
				if (value)
				{
					_PreFullscreenState = WindowState;
					_PreFullscreenStyle = WindowStyle;
					WindowStyle = System.Windows.WindowStyle.None;
					if (WindowState == System.Windows.WindowState.Maximized) WindowState = System.Windows.WindowState.Minimized;
					WindowState = System.Windows.WindowState.Maximized;
				}
				else
				{
					WindowStyle = _PreFullscreenStyle;
					WindowState = _PreFullscreenState;
				}
			}
		}


		/// <summary>
		/// Style and state saved on entering full screen and restored on leaving it.
		/// </summary>
		private WindowStyle _PreFullscreenStyle = WindowStyle.SingleBorderWindow;
		private WindowState _PreFullscreenState = WindowState.Normal;

		private void FullScreenCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void MenuBarCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (this.classicMenuBar.Visibility == Visibility.Visible) this.classicMenuBar.Visibility = Visibility.Collapsed;
			else this.classicMenuBar.Visibility = Visibility.Visible;
		}

		private void MenuBarCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		/// <summary>
		/// The same defaults as InitializeColors: Color1 black and Color2 a white pen one unit
		/// wide.
		/// </summary>
		private void SetToDefaultColors_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			UICommands.Color1 = Brushes.Black;
			UICommands.Color2 = new Pen(Brushes.White, 1);
		}

		private void SetToDefaultColors_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		/// <summary>
		/// Swaps the two colours; Color2 stays a one-unit pen around the brush that was Color1.
		/// </summary>
		private void SwitchColors_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Brush temp = UICommands.Color1;
			UICommands.Color1 = UICommands.Color2.Brush;
			UICommands.Color2 = new Pen(temp, 1);
		}

		private void SwitchColors_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void AboutCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Shows the last aboutWindow found among the application's open windows, or a new one
			// if none is open.
			aboutWindow aboutBox = null;
			foreach (Window window in Application.Current.Windows) if (window is aboutWindow) aboutBox = window as aboutWindow;
			if (aboutBox == null) aboutBox = new aboutWindow();
			aboutBox.Show();
		}

		private void AboutCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void checkForUpdates_Click(object sender, RoutedEventArgs e)
		{
		}
		/// <summary>
		/// Counter used to name documents created by Paste; it is incremented after each use.
		/// </summary>
		private int newDocuments = 0;

		private void NewRasterLayerCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The new layer goes to the focused document, or nowhere when no document is focused.
			RasterLayer layer = new RasterLayer() { Name = @"new Raster Layer" };
			if (UICommands.FocusedDocument != null) UICommands.FocusedDocument.Children.Add(layer);
		}

		private void NewRasterLayerCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void NewVectorLayerCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
		}

		private void NewVectorLayerCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void NewShapeLayerCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
		}

		private void NewShapeLayerCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void NewTextLayerCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
		}

		private void NewTextLayerCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void NewGroupLayerCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
		}

		private void NewGroupLayerCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void DeleteLayerCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Parameter == AutoUICommand.locateObject) return;
			// Works on a copy of SelectedLayers because deselecting and removing layers can change
			// that list during the loop; layers without a parent are only deselected.
			foreach (Layer layer in UICommands.SelectedLayers.ToList())
			{
				layer.IsSelected = false;
				if (layer.Parent != null) layer.Parent.Children.Remove(layer);
			}
		}

		private void DeleteLayerCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void mdiParent_ChildrenChanged(object sender, EventArgs e)
		{
			// Unless ignoreMDIChanges suppresses it, the document of the last MDI child becomes
			// focused and selected, and is added to SelectedDocuments, after every layers item has
			// been deselected. Each child must be a DocumentWindow, and an empty children
			// collection changes nothing.
			if (!ignoreMDIChanges && this.mdiParent.Children.Count > 0)
			{
				LayersWindowItem.DeselectAll();
				Document doc = (this.mdiParent.Children[this.mdiParent.Children.Count - 1] as DocumentWindow).Document;
				UICommands.FocusedDocument = doc;
				(doc as ILayersWindowItem).IsSelected = true;
				UICommands.SelectedDocuments.Add(doc);
			}
		}

		private void CloseCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void CloseCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Parameter == AutoUICommand.locateObject) return;
			// Closes each window showing the focused document; the children are copied first
			// because closing can change the collection.
			foreach (DocumentWindow dw in this.mdiParent.Children.ToList()) if (dw.Document == UICommands.FocusedDocument) dw.Close();
		}

		private void CloseAllCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}

		private void CloseAllCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (e.Parameter == AutoUICommand.locateObject) return;
			// The children are copied before the loop for the same reason, since each Close can
			// change the collection.
			foreach (DocumentWindow dw in this.mdiParent.Children.ToList()) dw.Close();
		}

		private void UpdatesCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			aboutWindow.CheckForUpdates_Click();
		}

		private void UpdatesCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = true;
		}


		/// <summary>
		/// Gives the element a ScaleTransform about its centre, replacing any other render
		/// transform, then pulses it: the scale jumps to 1, grows to 1.2 over 500 ms and shrinks
		/// back, three times, about three seconds in all. The same animation drives both axes.
		/// </summary>
		public static void DrawAttention(FrameworkElement element)
		{
			if (!(element.RenderTransform is ScaleTransform)) element.RenderTransform = new ScaleTransform() { CenterX = element.RenderSize.Width / 2, CenterY = element.RenderSize.Height / 2 };
			ScaleTransform scale = element.RenderTransform as ScaleTransform;
			DoubleAnimationUsingKeyFrames swell = new DoubleAnimationUsingKeyFrames();
			swell.KeyFrames.Add(new DiscreteDoubleKeyFrame(1));
			swell.KeyFrames.Add(new LinearDoubleKeyFrame() { Value = 1.2, KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(500)) });
			swell.AutoReverse = true;
			swell.RepeatBehavior = new RepeatBehavior(3);
			scale.BeginAnimation(ScaleTransform.ScaleXProperty, swell);
			scale.BeginAnimation(ScaleTransform.ScaleYProperty, swell);
		}




	}
}
