// Stand-in for OxyPlot.Wpf (assembly "OxyPlot.Wpf"), which no package registry here serves.
// The library renders a PlotModel; this plain stand-in only holds the model, shows its title and
// subtitle, and saves the control as a PNG, so that TorriNia's plot area and Save Plot run.
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace OxyPlot.Wpf
{
    public class Plot : ContentControl
    {
        public static readonly DependencyProperty ModelProperty = DependencyProperty.Register("Model", typeof(PlotModel), typeof(Plot),
            new PropertyMetadata(null, (d, e) => ((Plot)d).Content = e.NewValue == null ? null : ((PlotModel)e.NewValue).Title + "\n" + ((PlotModel)e.NewValue).Subtitle));

        public PlotModel Model
        {
            get { return (PlotModel)GetValue(ModelProperty); }
            set { SetValue(ModelProperty, value); }
        }

        /// <summary>Writes the control as a PNG file; 0 for width or height means its actual size.</summary>
        public void SaveBitmap(string fileName, int width, int height, OxyColor background)
        {
            if (width <= 0)
            {
                width = (int)ActualWidth;
            }
            if (height <= 0)
            {
                height = (int)ActualHeight;
            }

            var visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                var rect = new Rect(0, 0, width, height);
                context.DrawRectangle(new SolidColorBrush(Color.FromArgb(background.A, background.R, background.G, background.B)), null, rect);
                context.DrawRectangle(new VisualBrush(this), null, rect);
            }

            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (Stream stream = File.Create(fileName))
            {
                encoder.Save(stream);
            }
        }
    }
}
