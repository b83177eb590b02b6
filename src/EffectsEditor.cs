/*
 * Edits the effects of the focused layer. The Add Effect button lists AllUsableEffects and adds a
 * new effect of the chosen type to the focused layer. Below it each effect of the focused layer
 * is shown under its name with one editor per editable property: a ColorEditor for a Color, an
 * AngleEditor for a double, an EnumEditor for an enum and a BoolEditor for a bool. The editors
 * are built again whenever the focused layer or its effect list changes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using GarviTo.MediaMaster.PEffects;

namespace GarviTo.MediaMaster.UI
{
    public class EffectsEditor : UserControl
    {
        /// <summary>
        /// One instance of every effect that can be added, in the order they are offered. Adding
        /// makes a new instance of the chosen one's type.
        /// </summary>
        public static List<PEffect> AllUsableEffects = new List<PEffect>();

        private Button addButton;
        private StackPanel effectsPanel;

        /// <summary>
        /// The layer whose effect list is watched
        /// </summary>
        private Layer layer;

        /// <summary>
        /// The effects whose NameChanged is watched
        /// </summary>
        private List<PEffect> shownEffects = new List<PEffect>();

        /// <summary>
        /// Subscribes to static events and never unsubscribes, like LayersWindowItem.
        /// </summary>
        public EffectsEditor()
        {
            StackPanel root = new StackPanel();
            addButton = new Button() { Content = "Add Effect", HorizontalAlignment = HorizontalAlignment.Left };
            addButton.Click += new RoutedEventHandler(addButton_Click);
            root.Children.Add(addButton);
            effectsPanel = new StackPanel();
            root.Children.Add(effectsPanel);
            Content = root;

            UICommands.FocusedLayerChanged += new EventHandler(UICommands_FocusedLayerChanged);
            // Focusing another document drops the focused layer without a FocusedLayerChanged.
            UICommands.FocusedDocumentChanged += new EventHandler(UICommands_FocusedLayerChanged);
            UICommands_FocusedLayerChanged(null, EventArgs.Empty);
        }

        void UICommands_FocusedLayerChanged(object sender, EventArgs e)
        {
            if (layer != null)
                layer.Effects.Changed -= Effects_Changed;
            layer = UICommands.FocusedLayer;
            if (layer != null)
                layer.Effects.Changed += Effects_Changed;
            addButton.IsEnabled = layer != null;
            Refresh();
        }

        void Effects_Changed(object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// The menu is built on each click, so it lists what LoadEffect added after this control
        /// was made.
        /// </summary>
        void addButton_Click(object sender, RoutedEventArgs e)
        {
            ContextMenu menu = new ContextMenu() { PlacementTarget = addButton, Placement = PlacementMode.Bottom };
            foreach (PEffect effect in AllUsableEffects)
            {
                MenuItem item = new MenuItem() { Header = effect.Name, Tag = effect.GetType() };
                item.Click += new RoutedEventHandler(addItem_Click);
                menu.Items.Add(item);
            }
            menu.IsOpen = true;
        }

        void addItem_Click(object sender, RoutedEventArgs e)
        {
            if (UICommands.FocusedLayer == null)
                return;
            Type type = (sender as MenuItem).Tag as Type;
            UICommands.FocusedLayer.Effects.Add((PEffect)Activator.CreateInstance(type));
        }

        void effect_NameChanged(object sender, EventArgs e)
        {
            foreach (GroupBox group in effectsPanel.Children)
                if (group.Tag == sender)
                    group.Header = (sender as PEffect).Name;
        }

        /// <summary>
        /// Builds the editors of the focused layer's effects again
        /// </summary>
        private void Refresh()
        {
            foreach (PEffect effect in shownEffects)
                effect.NameChanged -= effect_NameChanged;
            shownEffects.Clear();
            effectsPanel.Children.Clear();
            if (layer == null)
                return;

            foreach (PEffect effect in layer.Effects)
            {
                shownEffects.Add(effect);
                effect.NameChanged += effect_NameChanged;

                StackPanel editors = new StackPanel();
                // The base class's properties (name, visibility, selection) are edited in the
                // layers list, not here.
                foreach (PropertyInfo property in effect.GetType().GetProperties())
                    if (property.DeclaringType != typeof(PEffect) && property.CanRead && property.CanWrite)
                    {
                        UIElement editor = CreateEditor(effect, property);
                        if (editor != null)
                            editors.Children.Add(editor);
                    }
                effectsPanel.Children.Add(new GroupBox() { Header = effect.Name, Content = editors, Tag = effect });
            }
        }

        /// <summary>
        /// The editor of one property, or null when no editor fits its type
        /// </summary>
        private UIElement CreateEditor(PEffect effect, PropertyInfo property)
        {
            Type type = property.PropertyType;
            IEffectPropertyEditor editor;
            if (type == typeof(Color))
                editor = CreateColorEditor();
            else if (type == typeof(double))
                editor = new AngleEditor();
            else if (type.IsEnum)
                editor = new EnumEditor();
            else if (type == typeof(bool))
                editor = new BoolEditor();
            else
                return null;

            editor.Tag = property;
            editor.DisplayName = property.Name;
            editor.Value = property.GetValue(effect, null);
            // Subscribed after the value is set, so showing the value does not write it back.
            editor.ValueChanged += delegate(object sender, EventArgs e)
            {
                IEffectPropertyEditor changed = sender as IEffectPropertyEditor;
                (changed.Tag as PropertyInfo).SetValue(effect, changed.Value, null);
            };
            return (UIElement)editor;
        }

        /// <summary>
        /// A ColorEditor opens the Popup in its Tag when its colour square is clicked; this one
        /// shows the swatches, and picking a solid one sets the editor's colour.
        /// </summary>
        private ColorEditor CreateColorEditor()
        {
            ColorEditor colorEditor = new ColorEditor();
            SwatchesView swatchesView = new SwatchesView() { Width = 200, Height = 120 };
            Popup popup = new Popup()
            {
                PlacementTarget = colorEditor,
                Placement = PlacementMode.Bottom,
                StaysOpen = false,
                Child = new Border()
                {
                    Background = SystemColors.WindowBrush,
                    BorderBrush = Brushes.Black,
                    BorderThickness = new Thickness(1),
                    Child = swatchesView
                }
            };
            // The view watches the shared collection only while open, so closed editors leave no
            // handlers on it.
            popup.Opened += delegate { swatchesView.Swatches = Swatch.Swatches; };
            popup.Closed += delegate { swatchesView.Swatches = null; };
            swatchesView.SwatchPicked += delegate(object sender, Swatch swatch)
            {
                SolidColorBrush brush = swatch.Brush as SolidColorBrush;
                if (brush != null)
                    colorEditor.Color = brush.Color;
                popup.IsOpen = false;
            };
            colorEditor.Tag = popup;
            return colorEditor;
        }
    }
}
