/*
 * Keeps one colour in step across two child editors, a named-colour list and a swatch. Each source
 * writes Color, and a real change raises ColorChanged, then pushes the value to both editors and
 * repaints the swatch.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;

namespace GarviTo.MediaMaster.UI
{
	/// <summary>
	/// Interaction logic for ColorEditor.xaml
	/// </summary>
	public partial class ColorEditor : UserControl, IEffectPropertyEditor
	{
		public ColorEditor()
		{
			this.InitializeComponent();
			this.ce.ColorChanged += new RoutedEventHandler(ce_ColorChanged);
			this.cve.ColorChanged += new RoutedEventHandler(cve_ColorChanged);
			// Each named colour becomes a list item carrying its Color in Tag, which
			// colorList_SelectionChanged reads back.
			foreach (string s in DragDropData.NamedColors.Keys)
				this.colorList.Items.Add(new ComboBoxItem{ Content = s, Tag = DragDropData.NamedColors[s] });
		}

		private Color _Color;
		public Color Color
		{
			get { return _Color; }
			set
			{
				// This check ends the loop if writing back to ce and cve makes them raise
				// ColorChanged again with the same value.
				if (_Color != value)
				{
					_Color = value;
					OnColorChanged(new EventArgs());
				}
			}
		}

		public event EventHandler ColorChanged;

		protected virtual void OnColorChanged(EventArgs e)
		{
			if (ColorChanged != null)
				ColorChanged(this, e);

			this.cve.Color = this.ce.Color = this.Color;
			this.rect.Fill = new SolidColorBrush(this.Color);
		}

		void cve_ColorChanged(object sender, RoutedEventArgs e)
		{
			this.Color = this.cve.Color;
		}

		void ce_ColorChanged(object sender, RoutedEventArgs e)
		{
			this.Color = this.ce.Color;
		}

		/// <summary>
		/// Opens the Popup kept in the control's own FrameworkElement Tag. The interface Tag below
		/// has its own field and is not this one.
		/// </summary>
		private void rect_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			(this.Tag as System.Windows.Controls.Primitives.Popup).IsOpen = true;
		}

		private void colorList_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			this.Color = (Color)(this.colorList.SelectedItem as ComboBoxItem).Tag;
		}

		#region IEffectPropertyEditor Members

		event EventHandler IEffectPropertyEditor.ValueChanged
		{
			add { this.ColorChanged += value; }
			remove { this.ColorChanged -= value; }
		}

		object IEffectPropertyEditor.Value
		{
			get { return this.Color; }
			// Unboxing throws for null or for any value that is not a Color.
			set { this.Color = (Color)value; }
		}

		private object _Tag = null;
		object IEffectPropertyEditor.Tag
		{
			get { return this._Tag; }
			set { this._Tag = value; }
		}

		public string DisplayName
		{
			get { return this.text.Text; }
			set { this.text.Text = value; }
		}

		#endregion
	}
}
