// Stand-in for the Fluent.Ribbon library (assembly "Fluent"), which no package registry here serves.
// It holds only the types and members that TorriNia's MainWindow uses, built on plain WPF controls.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Fluent
{
    /// <summary>The main window of a ribbon application: a plain window.</summary>
    public class RibbonWindow : Window
    {
    }

    /// <summary>The ribbon: its tabs, followed by one more tab that shows the Menu.</summary>
    public class Ribbon : TabControl
    {
        /// <summary>Raised whenever the selected tab changes once the window is loaded, the first tab included.</summary>
        public event SelectionChangedEventHandler SelectedTabChanged;

        public Ribbon()
        {
            Loaded += (sender, e) => RaiseSelectedTabChanged(new SelectionChangedEventArgs(SelectionChangedEvent, new object[0], new[] { SelectedItem }));
        }

        public Backstage Menu { get; set; }

        public int SelectedTabIndex
        {
            get { return SelectedIndex; }
            set { SelectedIndex = value; }
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            if (Menu != null)
            {
                Items.Add(new TabItem { Header = "File", Content = Menu });
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (IsLoaded)
            {
                RaiseSelectedTabChanged(e);
            }
        }

        private void RaiseSelectedTabChanged(SelectionChangedEventArgs e)
        {
            SelectedTabChanged?.Invoke(this, e);
        }
    }

    /// <summary>The application menu's page.</summary>
    public class Backstage : ContentControl
    {
    }

    /// <summary>Holds the menu's buttons, one below the other.</summary>
    public class BackstageTabControl : ItemsControl
    {
    }

    /// <summary>A ribbon tab: its header, and its group boxes side by side.</summary>
    [ContentProperty("Groups")]
    public class RibbonTabItem : TabItem
    {
        private readonly StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };

        public RibbonTabItem()
        {
            Content = panel;
        }

        public UIElementCollection Groups
        {
            get { return panel.Children; }
        }
    }

    /// <summary>A group of controls in a tab, shown side by side under its header.</summary>
    [ContentProperty("Controls")]
    public class RibbonGroupBox : GroupBox
    {
        private readonly StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };

        public RibbonGroupBox()
        {
            Content = panel;
        }

        public UIElementCollection Controls
        {
            get { return panel.Children; }
        }
    }

    /// <summary>A button that shows its Header.</summary>
    public class Button : System.Windows.Controls.Button
    {
        public object Header
        {
            get { return Content; }
            set { Content = value; }
        }
    }

    /// <summary>A button with a drop-down part in the library; here a plain button.</summary>
    public class SplitButton : Button
    {
    }

    /// <summary>A check box that shows its Header.</summary>
    public class CheckBox : System.Windows.Controls.CheckBox
    {
        public object Header
        {
            get { return Content; }
            set { Content = value; }
        }
    }

    /// <summary>A radio button that shows its Header.</summary>
    public class RadioButton : System.Windows.Controls.RadioButton
    {
        public object Header
        {
            get { return Content; }
            set { Content = value; }
        }
    }

    /// <summary>A text box whose Header is shown as its tool tip.</summary>
    public class TextBox : System.Windows.Controls.TextBox
    {
        public object Header
        {
            get { return ToolTip; }
            set { ToolTip = value; }
        }
    }

    /// <summary>A combo box whose Header is shown as its tool tip.</summary>
    public class ComboBox : System.Windows.Controls.ComboBox
    {
        public object Header
        {
            get { return ToolTip; }
            set { ToolTip = value; }
        }
    }
}
