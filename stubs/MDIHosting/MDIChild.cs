// Stand-in for the maker's GarviTo.MDIHosting library, which cannot be had: a child window of
// MDIParent with a title bar (icon, header, minimise/restore and close buttons), content that
// scrolls and a grip that resizes it.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;

namespace GarviTo.MDIHosting
{
    public class MDIChild : ContentControl
    {
        private const string TemplateXaml =
            "<ControlTemplate xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation' xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml' TargetType='ContentControl'>" +
            "<Border BorderThickness='1' BorderBrush='{x:Static SystemColors.ActiveBorderBrush}' Background='{x:Static SystemColors.WindowBrush}'><DockPanel>" +
            "<DockPanel x:Name='PART_TitleBar' DockPanel.Dock='Top' Background='{x:Static SystemColors.ActiveCaptionBrush}'>" +
            "<ContentPresenter x:Name='PART_Icon' DockPanel.Dock='Left' Width='16' Height='16' Margin='2'/>" +
            "<Button x:Name='PART_Close' DockPanel.Dock='Right' Width='20' Content='x'/>" +
            "<Button x:Name='PART_Minimize' DockPanel.Dock='Right' Width='20' Content='_'/>" +
            "<ContentPresenter x:Name='PART_Header' VerticalAlignment='Center'/></DockPanel>" +
            "<Thumb x:Name='PART_ResizeGrip' DockPanel.Dock='Bottom' HorizontalAlignment='Right' Cursor='SizeNWSE'><Thumb.Template><ControlTemplate><ResizeGrip/></ControlTemplate></Thumb.Template></Thumb>" +
            "<ScrollViewer HorizontalScrollBarVisibility='Auto' VerticalScrollBarVisibility='Auto' Focusable='False'><ContentPresenter/></ScrollViewer></DockPanel></Border></ControlTemplate>";

        internal MDIParent ParentHost;
        private Point dragStart;

        public MDIChild()
        {
            Template = (ControlTemplate)XamlReader.Parse(TemplateXaml);
            Width = 300;
            Height = 200;
            Focusable = true;
            FocusVisualStyle = null;
        }

        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(MDIChild));
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(object), typeof(MDIChild));
        public object Icon
        {
            get { return GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public static readonly RoutedEvent WindowStateChangedEvent = EventManager.RegisterRoutedEvent("WindowStateChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MDIChild));
        public event RoutedEventHandler WindowStateChanged
        {
            add { AddHandler(WindowStateChangedEvent, value); }
            remove { RemoveHandler(WindowStateChangedEvent, value); }
        }

        public static readonly RoutedEvent ClosedEvent = EventManager.RegisterRoutedEvent("Closed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MDIChild));
        public event RoutedEventHandler Closed
        {
            add { AddHandler(ClosedEvent, value); }
            remove { RemoveHandler(ClosedEvent, value); }
        }

        public static readonly DependencyProperty WindowStateProperty = DependencyProperty.Register("WindowState", typeof(WindowState), typeof(MDIChild),
            new PropertyMetadata(WindowState.Normal, (d, e) => ((MDIChild)d).OnWindowStateChanged((WindowState)e.OldValue)));
        public WindowState WindowState
        {
            get { return (WindowState)GetValue(WindowStateProperty); }
            set { SetValue(WindowStateProperty, value); }
        }
        private Size restoreSize;

        private void OnWindowStateChanged(WindowState old)
        {
            // Minimised, only the title bar stays; restoring gives back the size it had.
            if (old == WindowState.Normal)
                restoreSize = Size;
            if (WindowState == WindowState.Minimized)
                Height = 22;
            else if (WindowState == WindowState.Normal && old != WindowState.Normal)
                Size = restoreSize;
            RaiseEvent(new RoutedEventArgs(WindowStateChangedEvent, this));
        }

        /// <summary>The actual size; setting it sets Width and Height.</summary>
        public Size Size
        {
            get { return new Size(ActualWidth, ActualHeight); }
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }

        public bool IsActive
        {
            get { return ParentHost != null && ParentHost.Children.IndexOf(this) == ParentHost.Children.Count - 1; }
        }

        public void Activate()
        {
            if (ParentHost != null)
                ParentHost.Activate(this);
            Focus();
            Keyboard.Focus(this);
        }

        public void Close()
        {
            if (ParentHost != null)
                ParentHost.Children.Remove(this);
            RaiseEvent(new RoutedEventArgs(ClosedEvent, this));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ((ContentPresenter)GetTemplateChild("PART_Icon")).SetBinding(ContentPresenter.ContentProperty, new System.Windows.Data.Binding("Icon") { Source = this });
            ((ContentPresenter)GetTemplateChild("PART_Header")).SetBinding(ContentPresenter.ContentProperty, new System.Windows.Data.Binding("Header") { Source = this });
            ((ButtonBase)GetTemplateChild("PART_Close")).Click += (s, e) => Close();
            ((ButtonBase)GetTemplateChild("PART_Minimize")).Click += (s, e) =>
                WindowState = WindowState == WindowState.Minimized ? WindowState.Normal : WindowState.Minimized;
            FrameworkElement titleBar = (FrameworkElement)GetTemplateChild("PART_TitleBar");
            titleBar.MouseLeftButtonDown += (s, e) =>
            {
                dragStart = e.GetPosition(this);
                titleBar.CaptureMouse();
            };
            titleBar.MouseMove += (s, e) =>
            {
                if (!titleBar.IsMouseCaptured)
                    return;
                Point p = e.GetPosition(Parent as IInputElement);
                Canvas.SetLeft(this, p.X - dragStart.X);
                Canvas.SetTop(this, p.Y - dragStart.Y);
            };
            titleBar.MouseLeftButtonUp += (s, e) => titleBar.ReleaseMouseCapture();
            ((Thumb)GetTemplateChild("PART_ResizeGrip")).DragDelta += (s, e) =>
            {
                Width = Math.Max(40, Width + e.HorizontalChange);
                Height = Math.Max(40, Height + e.VerticalChange);
            };
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            if (!IsActive)
                Activate();
        }
    }
}
