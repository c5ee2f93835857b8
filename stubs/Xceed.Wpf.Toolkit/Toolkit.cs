// Stand-in for the Extended WPF Toolkit (assembly "Xceed.Wpf.Toolkit"), which no package registry here serves.
// It holds only the types and members that TorriNia uses, built on plain WPF controls.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// A text box holding a nullable Value, kept within Minimum and Maximum. The Up and Down keys
    /// change it by Increment; typed text is taken on Enter or when the box loses focus.
    /// </summary>
    public abstract class UpDownBase<T> : TextBox where T : struct, IComparable<T>, IFormattable
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(T?), typeof(UpDownBase<T>),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));
        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(T?), typeof(UpDownBase<T>),
            new PropertyMetadata(null, OnLimitChanged));
        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(T?), typeof(UpDownBase<T>),
            new PropertyMetadata(null, OnLimitChanged));
        public static readonly DependencyProperty IncrementProperty = DependencyProperty.Register("Increment", typeof(T), typeof(UpDownBase<T>));
        public static readonly DependencyProperty FormatStringProperty = DependencyProperty.Register("FormatString", typeof(string), typeof(UpDownBase<T>),
            new PropertyMetadata("", (d, e) => ((UpDownBase<T>)d).ShowValue()));

        public event RoutedPropertyChangedEventHandler<object> ValueChanged;

        protected UpDownBase(T increment)
        {
            Increment = increment;
            TextAlignment = TextAlignment.Right;
        }

        public T? Value
        {
            get { return (T?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public T? Minimum
        {
            get { return (T?)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public T? Maximum
        {
            get { return (T?)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public T Increment
        {
            get { return (T)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        public string FormatString
        {
            get { return (string)GetValue(FormatStringProperty); }
            set { SetValue(FormatStringProperty, value); }
        }

        private static T FromDouble(double value)
        {
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        private static object CoerceValue(DependencyObject d, object baseValue)
        {
            var box = (UpDownBase<T>)d;
            var value = (T?)baseValue;
            if (value.HasValue && box.Minimum.HasValue && value.Value.CompareTo(box.Minimum.Value) < 0)
            {
                return box.Minimum;
            }
            if (value.HasValue && box.Maximum.HasValue && value.Value.CompareTo(box.Maximum.Value) > 0)
            {
                return box.Maximum;
            }
            return value;
        }

        private static void OnLimitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (UpDownBase<T>)d;
            box.ShowValue();
            box.ValueChanged?.Invoke(box, new RoutedPropertyChangedEventArgs<object>(e.OldValue, e.NewValue));
        }

        private void ShowValue()
        {
            Text = Value.HasValue ? Value.Value.ToString(FormatString, CultureInfo.CurrentCulture) : "";
        }

        private void TakeText()
        {
            double parsed;
            if (string.IsNullOrWhiteSpace(Text))
            {
                Value = null;
            }
            else if (double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out parsed))
            {
                Value = FromDouble(parsed);
            }
            ShowValue();
        }

        /// <summary>
        /// The toolkit's up-down controls also step the value with spinner buttons; this stub has
        /// no buttons and steps only on the Up and Down keys.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                double step = e.Key == Key.Up ? Convert.ToDouble(Increment) : -Convert.ToDouble(Increment);
                Value = FromDouble(Convert.ToDouble(Value ?? default(T)) + step);
                e.Handled = true;
            }
            else if (e.Key == Key.Enter)
            {
                TakeText();
            }
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            TakeText();
        }
    }

    public class IntegerUpDown : UpDownBase<int>
    {
        public IntegerUpDown() : base(1)
        {
        }
    }

    public class DoubleUpDown : UpDownBase<double>
    {
        public DoubleUpDown() : base(1.0)
        {
        }
    }

    /// <summary>Message boxes, handed on to the ones of WPF.</summary>
    public static class MessageBox
    {
        /// <summary>
        /// The toolkit's MessageBox shows a styled window of its own; this stub shows the plain WPF
        /// message box instead, with the same arguments.
        /// </summary>
        public static MessageBoxResult Show(string messageText)
        {
            return System.Windows.MessageBox.Show(messageText);
        }

        public static MessageBoxResult Show(string messageText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return System.Windows.MessageBox.Show(messageText, caption, button, icon);
        }
    }
}

namespace Xceed.Wpf.Toolkit.Zoombox
{
    /// <summary>A content control that can center its content and scale it to fit its own size.</summary>
    public class Zoombox : ContentControl
    {
        public void CenterContent()
        {
            HorizontalContentAlignment = HorizontalAlignment.Center;
            VerticalContentAlignment = VerticalAlignment.Center;
        }

        public void FitToBounds()
        {
            var content = Content as FrameworkElement;
            if (content == null || !(content.Width > 0) || !(content.Height > 0) || ActualWidth == 0 || ActualHeight == 0)
            {
                return;
            }
            double scale = Math.Min(ActualWidth / content.Width, ActualHeight / content.Height);
            content.LayoutTransform = new ScaleTransform(scale, scale);
        }
    }
}
