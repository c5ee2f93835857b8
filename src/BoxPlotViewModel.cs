using System;
using System.Collections.Generic;
using System.Linq;

namespace TorriNia
{
    using OxyPlot;
    using OxyPlot.Axes;
    using OxyPlot.Series;
    using System.IO;

    public class BoxPlotViewModel : Observable
    {
        //variable declarations
        private PlotModel model;

        private static float[] dcData_bit0; //bit 1..n will be loaded during kick-off
        private static float[] dcData_bit1;
        private static float[] dcData_bit2;
        private static float[] dcData_bit3;
        private static float[] dcData_bit4;
        private static float[] dcData_bit5;
        private static float[] dcData_bit6;
        private static float[] dcData_bit7;
        

        private static String path;  //specific file path

        // Accessor-definitions
        public static String Path { get => path; set => path = value; }
        public static float[] DCData_bit0 { get => dcData_bit0; set => dcData_bit0 = value; }
        public static float[] DCData_bit1 { get => dcData_bit1; set => dcData_bit1 = value; }
        public static float[] DCData_bit2 { get => dcData_bit2; set => dcData_bit2 = value; }
        public static float[] DCData_bit3 { get => dcData_bit3; set => dcData_bit3 = value; }
        public static float[] DCData_bit4 { get => dcData_bit4; set => dcData_bit4 = value; }
        public static float[] DCData_bit5 { get => dcData_bit5; set => dcData_bit5 = value; }
        public static float[] DCData_bit6 { get => dcData_bit6; set => dcData_bit6 = value; }
        public static float[] DCData_bit7 { get => dcData_bit7; set => dcData_bit7 = value; }

        // result of calculated dc balance values from dwtdata class is given as float type -> cast to double type needed for box plot creation 
        public static double[] convertFloatsToDoubles(float[] input) //boxplot data only in double? (not float)
        {
            if (input == null)
                return null;

            double[] output = new double[input.Length];

            for (int i = 0; i < input.Length; i++)
            {
                output[i] = input[i]; // widening conversion for each element
            }
            return output;
        }

        public BoxPlotViewModel() //overall functionality of box plot
        {
            //fill DC data variables with all available bit's
            List<float[]> values = new List<float[]>();
            values.Add(DCData_bit0);
            values.Add(DCData_bit1);
            values.Add(DCData_bit2);
            values.Add(DCData_bit3);
            values.Add(DCData_bit4);
            values.Add(DCData_bit5);
            values.Add(DCData_bit6);
            values.Add(DCData_bit7);

            //plot model overall settings
            var plotmodel = new PlotModel
            {
                Title = "Box-And-Whisker Plot",
                Subtitle = "Bits 0-7",
                LegendPlacement = LegendPlacement.Outside,
                IsLegendVisible = false
            };

            //series (box) overall settings (appearance, outliner design,...
            var series_BoxPlot = new BoxPlotSeries
            { 
                Title = "BoxPlotSeries",
                BoxWidth = 0.3,
                LineStyle = LineStyle.Dash,
                Fill = OxyColors.LightBlue,
                OutlierType = MarkerType.None,
                OutlierSize = 4,
                MedianThickness = 4
            };
            
            //actual data area -> y-axis -> duty cycles within (0,1)
            var y_Axis = new LinearAxis()
            {
                Title = "duty cycles",
                TitleFontSize = 12,
                Minimum = 0,
                Maximum = 1,
                IsPanEnabled = false,
                IsZoomEnabled = false,
            };
            plotmodel.Axes.Add(y_Axis);

            //actual data area -> x-axis -> bit numbers
            var x_Axis = new LinearAxis()
            {
                //title for x-axis
                Title = "bit number",
                TitleFontSize = 12,

                //spaces between axes
                MaximumPadding = 0.05,
                MinimumPadding = 0.05,
                IntervalLength = 100,

                //position (bottom) and settings
                Position = AxisPosition.Bottom,
                IsPanEnabled = false,
                IsZoomEnabled = false,
            };
            //add axis
            plotmodel.Axes.Add(x_Axis);
            
            //print and save all calculated values
            using (StreamWriter stats = new StreamWriter(Path))
            {
                // Generate the data values in a vertical line for each box
                for (int bit = 0; bit < values.Count; bit++)
                {   //create series (box) of actual bit
                    var dcBitData = convertFloatsToDoubles(values[bit]); //convert float to double type
                    Array.Sort(dcBitData); //array sorting of DC data

                    //calculate values for this bit to be written via infobox
                    double AVERAGE = GetAverage(dcBitData); //calculate average value (new)
                    double MEDIAN = GetMedian(dcBitData);

                    int ln = dcBitData.Length % 2;
                    double Q1 = GetMedian(dcBitData.Take((dcBitData.Length + ln) / 2).ToArray());
                    double Q3 = GetMedian(dcBitData.Skip((dcBitData.Length - ln) / 2).ToArray());
                    double IQR = Q3 - Q1;

                    var upperFence = Q3 + (IQR * 1.5);
                    var upperWhisker = dcBitData.Where(v => v <= upperFence).Max(); //upper whisker
                    var lowerFence = Q1 - (IQR * 1.5);
                    var lowerWhisker = dcBitData.Where(v => v >= lowerFence).Min();
                    var outliers = dcBitData.Where(v => v > upperFence || v < lowerFence).ToList();

                    // Generate the data values in a vertical line for each box
                    stats.WriteLine( //table (list) containing numerical information about ´bit-wise´ dc values
                                    ";Bit {0}", bit);
                    stats.WriteLine(
                                   "Min; {0:F2}", lowerWhisker);
                    stats.WriteLine(
                                   "1st Quartile; {0:F2}", Q1);
                    stats.WriteLine(
                                   "Average; {0:F2}", AVERAGE);
                    stats.WriteLine(
                                   "Median; {0:F2}", MEDIAN);
                    stats.WriteLine( 
                                   "3rd Quartile; {0:F2}", Q3);
                    stats.WriteLine( //'Max:' for better excel compability regarding numbers
                                   "Max:; {0:F2}", upperWhisker);
                    stats.WriteLine(); 
                    stats.WriteLine(); //space

                    series_BoxPlot.Items.Add(new BoxPlotItem(
                      bit,
                      lowerWhisker,
                      Q1,
                      MEDIAN,
                      Q3,
                      upperWhisker)
                    {
                        Outliers = outliers
                    });
                }
            }

            //series to plot model
            plotmodel.Series.Add(series_BoxPlot);

            //model overall settings
            Model = plotmodel;
        }

        private static double GetMedian(double[] values) //get median values
        {
            Array.Sort(values);
            int size = values.Length;
            if (size % 2 == 1) { return values[((size - 1) / 2)]; }
            else { return (0.5 * values[size / 2]) + (0.5 * values[(size / 2) - 1]); }
        }

        private double GetAverage(double[] values) //get average values (new)
        {
            double sum = 0;

            for (int i = 0; i < values.Length; i++)
            {
                sum += (values[i]);
            }
            return sum / values.Length;
        }

        //chart model overall
        public PlotModel Model
        {
            get
            {
                return model;
            }

            set
            {
                if (model != value)
                {
                    model = value;
                    RaisePropertyChanged(() => Model);
                }
            }
        }
    }
}
