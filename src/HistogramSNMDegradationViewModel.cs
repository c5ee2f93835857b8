/*
 * Builds an OxyPlot column chart of degradation counts for a view to bind to. Callers must fill
 * the static OccurencesOfDegradation and PercentageOfDegradation arrays before constructing,
 * because the constructor reads them once: the first array gives each column's height and the
 * second gives its axis label. Both arrays need at least six entries; the first six are used and
 * any later ones are ignored. The finished PlotModel is assigned through the Model property so
 * that a change notification is raised.
 */
using System;
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Axes;

namespace TorriNia
{
    public class HistogramSNMDegradationViewModel : Observable
    {
        public class HistogramBin
        {
            public string Label { get; set; }
            public double Value { get; set; }
        }

        private PlotModel model;
        public static int selectedIndex = 0;

        /// <summary>
        /// Static and shared by all instances, so a new instance reflects whatever arrays were set
        /// last.
        /// </summary>
        private static uint[] occurencesOfDegradation;
        private static double[] percentageOfDegradation;

        public static uint[] OccurencesOfDegradation
        {
            get { return HistogramSNMDegradationViewModel.occurencesOfDegradation; }
            set { HistogramSNMDegradationViewModel.occurencesOfDegradation = value; }
        }

        public static double[] PercentageOfDegradation
        {
            get { return HistogramSNMDegradationViewModel.percentageOfDegradation; }
            set { HistogramSNMDegradationViewModel.percentageOfDegradation = value; }
        }

        public HistogramSNMDegradationViewModel()
        {
            PlotModel theModel = new PlotModel { Title = "Histogram", Subtitle = "SNM Degradation after 7 years" };

            ColumnSeries series1 = new ColumnSeries
            {
                StrokeColor = OxyColors.Black,
                StrokeThickness = 1,
                LabelPlacement = LabelPlacement.Base,
                LabelFormatString = "{0}"
            };

            string[] labels = new string[6];

            // Exactly six bins are plotted; a null array or one shorter than six makes the
            // constructor throw.
            for (int i = 0; i < 6; i++)
            {
                series1.Items.Add(new ColumnItem { Value = OccurencesOfDegradation[i] });

                // The label is the percentage to two decimals in the current culture, so 12.5
                // becomes "12.50%".
                labels[i] = PercentageOfDegradation[i].ToString("0.00") + "%";
            }

            var categoryAxis = new CategoryAxis
            {
                Title = "Amount of Degradation after 7 years",
                TitleFontSize = 12,
                Position = AxisPosition.Bottom,
                LabelField = "Label",
                GapWidth = 0,
                IsZoomEnabled = false,  // Disable zoom
                IsPanEnabled = false    // Disable panning
            };
            categoryAxis.Labels.AddRange(labels);
            theModel.Axes.Add(categoryAxis);

            // AbsoluteMinimum 0 keeps the count axis from going below zero, and MaximumPadding
            // 0.06 leaves headroom above the tallest column.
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
                // Notifies only when a different PlotModel instance is assigned.
                if (model != value)
                {
                    model = value;
                    RaisePropertyChanged(() => Model);
                }
            }
        }
    }
}
