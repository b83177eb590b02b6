/*
 * Lets the user pick one static field value of a type, typically an enum, from a combo box.
 * Setting Value also sets Type from the value's runtime type, which fills the list with readable
 * field names. It then selects the item whose Tag equals the value. Choosing an item writes that
 * item's Tag back to Value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;

namespace GarviTo.MediaMaster.UI
{
    /// <summary>
    /// Interaction logic for EnumEditor.xaml
    /// </summary>
    public partial class EnumEditor : IEffectPropertyEditor
    {
        public EnumEditor()
        {
            InitializeComponent();
        }

        private Type _Type;

        public Type Type
        {
            get
            {
                return _Type;
            }
            set
            {
                if (_Type != value)
                {
                    _Type = value;
                    OnTypeChanged(new EventArgs());
                    box.Items.Clear();
                    // Only static fields are listed, so an enum's instance value field is left
                    // out. Each item shows the spaced name and keeps the field's value in Tag.
                    // TypeChanged is raised before the list is rebuilt.
                    foreach (FieldInfo field in _Type.GetFields())
                        if (field.IsStatic)
                            box.Items.Add(new ComboBoxItem() { Content = FixName(field.Name), Tag = field.GetValue(null) });
                }
            }
        }

        public event EventHandler TypeChanged;

        protected virtual void OnTypeChanged(EventArgs e)
        {
            if (TypeChanged != null)
                TypeChanged(this, e);
        }

        private object _Value;

        public object Value
        {
            get
            {
                return _Value;
            }
            set
            {
                // The comparison is by reference, so a new boxed copy of the same enum value still
                // counts as a change.
                if (_Value != value)
                {
                    _Value = value;
                    OnValueChanged(new EventArgs());
                }
            }
        }

        public event EventHandler ValueChanged;

        protected virtual void OnValueChanged(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
            // A null Value throws here. Selecting the matching item raises box_SelectionChanged,
            // which stores the item's own boxed Tag. Because that is a different object, this
            // method runs a second time, sets the same index and stops.
            Type = _Value.GetType();
            foreach (ComboBoxItem item in box.Items)
                if (Equals(item.Tag, Value))
                    box.SelectedIndex = box.Items.IndexOf(item);
        }

        public string DisplayName
        {
            get
            {
                return text.Text;
            }
            set
            {
                text.Text = value;
            }
        }

        private void box_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Clearing the list for another type leaves nothing selected, which changes no value.
            if (box.SelectedItem != null)
                Value = (box.SelectedItem as ComboBoxItem).Tag;
        }

        /// <summary>
        /// Puts a space before every capital after the first character and steps past it: "DarkRed"
        /// becomes "Dark Red" and "ABC" becomes "A B C".
        /// </summary>
        public static string FixName(string s)
        {
            for (int i = 1; i < s.Length; i++)
                if (Char.IsUpper(s[i]))
                    s = s.Insert(i++, " ");
            return s;
        }

        object IEffectPropertyEditor.Tag
        {
            get
            {
                return Tag;
            }
            set
            {
                Tag = value;
            }
        }
    }
}
