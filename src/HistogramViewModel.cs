/*
 * Builds an OxyPlot column histogram of duty-cycle counts for one of eight bits, chosen by the
 * static selectedIndex. Callers store one count array per bit in the static properties and set
 * selectedIndex before constructing. The constructor collects the eight arrays in bit order, picks
 * the selected one, and turns each entry into a column labelled with its duty-cycle range. The
 * number of bins comes from the bit 0 array, so that array must be set and the selected array must
 * be at least as long. The built PlotModel is published through Model, which raises a change
 * notification.
 */
using System;
using System.Collections.Generic;
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Axes;
using Xceed.Wpf.Toolkit;

namespace TorriNia
{
    public class HistogramViewModel : Observable
    {
        public class HistogramBin
        {
            public string Label { get; set; }
            public double Value { get; set; }
        }

        private PlotModel model;
        /// <summary>
        /// Shared by all instances. It must be 0 to 7 to pick an entry from the list built in the
        /// constructor, and it is also passed to MainWindow.ComboBoxBitNumberHistogram.GetValue to
        /// form the subtitle.
        /// </summary>
        public static int selectedIndex = 0;
        private static uint[] histogramLumaDutycyclesBit0;
        private static uint[] histogramLumaDutycyclesBit1;
        private static uint[] histogramLumaDutycyclesBit2;
        private static uint[] histogramLumaDutycyclesBit3;
        private static uint[] histogramLumaDutycyclesBit4;
        private static uint[] histogramLumaDutycyclesBit5;
        private static uint[] histogramLumaDutycyclesBit6;
        private static uint[] histogramLumaDutycyclesBit7;

        public static uint[] HistogramLumaDutycyclesBit0
        {
            get { return HistogramViewModel.histogramLumaDutycyclesBit0; }
            set { HistogramViewModel.histogramLumaDutycyclesBit0 = value; }
        }
        public static uint[] HistogramLumaDutycyclesBit1
        {
            get { return HistogramViewModel.histogramLumaDutycyclesBit1; }
            set { HistogramViewModel.histogramLumaDutycyclesBit1 = value; }
        }
        public static uint[] HistogramLumaDutycyclesBit2
        {
            get { return HistogramViewModel.histogramLumaDutycyclesBit2; }
            set { HistogramViewModel.histogramLumaDutycyclesBit2 = value; }
        }
        public static uint[] HistogramLumaDutycyclesBit3
        {
            get { return HistogramViewModel.histogramLumaDutycyclesBit3; }
            set { HistogramViewModel.histogramLumaDutycyclesBit3 = value; }
        }
        public static uint[] HistogramLumaDutycyclesBit4
        {
            get { return HistogramViewModel.histogramLumaDutycyclesBit4; }
            set { HistogramViewModel.histogramLumaDutycyclesBit4 = value; }
        }
        public static uint[] HistogramLumaDutycyclesBit5
        {
            get { return HistogramViewModel.histogramLumaDutycyclesBit5; }
            set { HistogramViewModel.histogramLumaDutycyclesBit5 = value; }
        }
        public static uint[] HistogramLumaDutycyclesBit6
        {
            get { return HistogramViewModel.histogramLumaDutycyclesBit6; }
            set { HistogramViewModel.histogramLumaDutycyclesBit6 = value; }
        }
        public static uint[] HistogramLumaDutycyclesBit7
        {
            get { return HistogramViewModel.histogramLumaDutycyclesBit7; }
            set { HistogramViewModel.histogramLumaDutycyclesBit7 = value; }
        }

        public HistogramViewModel()
        {
            // List position equals bit number, which is what lets selectedIndex index it directly.
            List<uint[]> listOfLumaHistograms = new List<uint[]>();
            listOfLumaHistograms.Add(HistogramLumaDutycyclesBit0);
            listOfLumaHistograms.Add(HistogramLumaDutycyclesBit1);
            listOfLumaHistograms.Add(HistogramLumaDutycyclesBit2);
            listOfLumaHistograms.Add(HistogramLumaDutycyclesBit3);
            listOfLumaHistograms.Add(HistogramLumaDutycyclesBit4);
            listOfLumaHistograms.Add(HistogramLumaDutycyclesBit5);
            listOfLumaHistograms.Add(HistogramLumaDutycyclesBit6);
            listOfLumaHistograms.Add(HistogramLumaDutycyclesBit7);

            PlotModel theModel = new PlotModel { Title = "Histogram", Subtitle = "Bit " + MainWindow.ComboBoxBitNumberHistogram.GetValue(selectedIndex) };

            ColumnSeries series1 = new ColumnSeries
            {
                StrokeColor = OxyColors.Black,
                StrokeThickness = 1,
                LabelPlacement = LabelPlacement.Base,
                LabelFormatString = "{0}"
            };

            uint[] selectedHistogram = listOfLumaHistograms[selectedIndex];

            // The bin count from bit 0 is used for every bit; a selected array longer than this
            // has its extra entries dropped, and a shorter one throws.
            int numOfBinsForThisBit = HistogramLumaDutycyclesBit0.Length;
            string[] labels = new string[numOfBinsForThisBit];

            for (int i = 0; i < numOfBinsForThisBit; i++)
            {
                series1.Items.Add(new ColumnItem { Value = selectedHistogram[i] });

                // Bin i covers i/n up to (i+1)/n, rounded to two decimals. Every bin but the last
                // is half-open so neighbouring ranges do not overlap, and the last is closed to
                // include 1. For n = 4 the labels are "[0 - 0.25)", "[0.25 - 0.5)", "[0.5 - 0.75)"
                // and "[0.75 - 1]".
                if(i != (numOfBinsForThisBit - 1))
                {
                    labels[i] = "[" + Math.Round((double)i / numOfBinsForThisBit, 2) + " - " + Math.Round((i + 1.0) / numOfBinsForThisBit, 2) + ")";
                }
                else
                {
                    labels[i] = "[" + Math.Round((double)i / numOfBinsForThisBit, 2) + " - " + Math.Round((i + 1.0)/ numOfBinsForThisBit, 2) + "]";
                }
            }

            // GapWidth 0 draws the columns touching each other, as in a histogram.
            var categoryAxis = new CategoryAxis
            {
                Title = "Duty Cycle",
                TitleFontSize = 12,
                Position = AxisPosition.Bottom,
                LabelField = "Label",
                GapWidth = 0,
                IsZoomEnabled = false,  // Disable zoom
                IsPanEnabled = false    // Disable panning
            };
            categoryAxis.Labels.AddRange(labels);
            theModel.Axes.Add(categoryAxis);

            // The count axis starts at zero and keeps 6% headroom above the tallest column; zoom
            // and pan are off on both axes so the view stays fixed.
            theModel.Axes.Add(new LinearAxis
            {
                Title = "# Bits in this Range",
                Position = AxisPosition.Left,
                MinimumPadding = 0,
                MaximumPadding = 0.06,
                AbsoluteMinimum = 0,
                IsZoomEnabled = false,  // Disable zoom
                IsPanEnabled = false    // Disable panning
            });

            theModel.Series.Add(series1);

            Model = theModel;
        }

        public PlotModel Model
        {
            get { return model; }
            set
            {
                // Raises the notification only when the reference changes, so reassigning the same
                // model does nothing.
                if(model != value)
                {
                    model = value;
                    RaisePropertyChanged(() => Model);
                }
            }
        }
    }
}
