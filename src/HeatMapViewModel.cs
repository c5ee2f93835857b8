/*
 * Builds an OxyPlot heat map of one two-dimensional data array and exposes it through the bindable
 * Model property. The static selectedIndex, set before construction, chooses one of eleven arrays
 * taken from SNM when the view model is created: indices below 8 are labelled as bits and the rest
 * as bytes. The frame size read from MainWindow.CurrentWidth and CurrentHeight sets the axis
 * ranges and the extent of the series.
 */
using OxyPlot;
using OxyPlot.Series;
using System;
using System.Collections.Generic;
using OxyPlot.Axes;

namespace TorriNia
{
        public class HeatMapViewModel : Observable
        {
            /// <summary>
            /// Shared by every instance and read only in the constructor, so it must lie between 0
            /// and 10 when the view model is created; any other value makes the list lookup throw.
            /// </summary>
            public static int selectedIndex;
            private PlotModel model;
            /// <summary>
            /// Static, so one set of arrays is shared by every instance.
            /// </summary>
            private static double[,] heatmapBit0;
            private static double[,] heatmapBit1;
            private static double[,] heatmapBit2;
            private static double[,] heatmapBit3;
            private static double[,] heatmapBit4;
            private static double[,] heatmapBit5;
            private static double[,] heatmapBit6;
            private static double[,] heatmapBit7;
            private static double[,] heatmapAVGLower4;
            private static double[,] heatmapAVGUpper4;
            private static double[,] heatmapAVG;

            #region HeatmapValues
            public static double[,] HeatmapBit0
            {
                get { return heatmapBit0; }
                set { heatmapBit0 = value; }
            }
            public static double[,] HeatmapBit1
            {
                get { return heatmapBit1; }
                set { heatmapBit1 = value; }
            }
            public static double[,] HeatmapBit2
            {
                get { return heatmapBit2; }
                set { heatmapBit2 = value; }
            }
            public static double[,] HeatmapBit3
            {
                get { return heatmapBit3; }
                set { heatmapBit3 = value; }
            }
            public static double[,] HeatmapBit4
            {
                get { return heatmapBit4; }
                set { heatmapBit4 = value; }
            }
            public static double[,] HeatmapBit5
            {
                get { return heatmapBit5; }
                set { heatmapBit5 = value; }
            }
            public static double[,] HeatmapBit6
            {
                get { return heatmapBit6; }
                set { heatmapBit6 = value; }
            }
            public static double[,] HeatmapBit7
            {
                get { return heatmapBit7; }
                set { heatmapBit7 = value; }
            }
            public static double[,] HeatmapAVGLower4
            {
                get { return heatmapAVGLower4; }
                set { heatmapAVGLower4 = value; }
            }
            public static double[,] HeatmapAVGUpper4
            {
                get { return heatmapAVGUpper4; }
                set { heatmapAVGUpper4 = value; }
            }
            public static double[,] HeatmapAVG
            {
                get { return heatmapAVG; }
                set { heatmapAVG = value; }
            }
            #endregion


            public HeatMapViewModel()
            {
                int width = MainWindow.CurrentWidth;
                int height = MainWindow.CurrentHeight;
                // The list is filled from the static properties, and then every slot is replaced
                // by the matching SNM array, so the plot shows whatever SNM holds at construction
                // time. The slot order is what gives selectedIndex its meaning.
                List<double[,]> heatmapDatas = new List<double[,]>();
                heatmapDatas.Add(HeatmapBit0);
                heatmapDatas.Add(HeatmapBit1);
                heatmapDatas.Add(HeatmapBit2);
                heatmapDatas.Add(HeatmapBit3);
                heatmapDatas.Add(HeatmapBit4);
                heatmapDatas.Add(HeatmapBit5);
                heatmapDatas.Add(HeatmapBit6);
                heatmapDatas.Add(HeatmapBit7);
                heatmapDatas.Add(HeatmapAVGLower4);
                heatmapDatas.Add(HeatmapAVGUpper4);
                heatmapDatas.Add(HeatmapAVG);
                heatmapDatas[0] = SNM.HeatmapDataBit0;
                heatmapDatas[1] = SNM.HeatmapDataBit1;
                heatmapDatas[2] = SNM.HeatmapDataBit2;
                heatmapDatas[3] = SNM.HeatmapDataBit3;
                heatmapDatas[4] = SNM.HeatmapDataBit4;
                heatmapDatas[5] = SNM.HeatmapDataBit5;
                heatmapDatas[6] = SNM.HeatmapDataBit6;
                heatmapDatas[7] = SNM.HeatmapDataBit7;
                heatmapDatas[8] = SNM.HeatmapDataAVGLower4;
                heatmapDatas[9] = SNM.HeatmapDataAVGUpper4;
                heatmapDatas[10] = SNM.HeatmapDataAVGTotal;
                double[,] heatmapData = heatmapDatas[selectedIndex];
                Console.WriteLine("HeatMapViewModel --> Selected Index: {0} Width: {1} Height: {2}", selectedIndex, width, height);
                

                PlotModel heatMap;
                // Indices 0 to 7 are captioned Bit and 8 to 10 Byte, each followed by the label
                // stored at the same index in MainWindow.ComboBoxBitNumberHeatmap.
                if (selectedIndex < 8)
                {
                    heatMap = new PlotModel { Title = "Heatmap", Subtitle = "Bit " + MainWindow.ComboBoxBitNumberHeatmap.GetValue(selectedIndex) };
                }
                else
                {
                    heatMap = new PlotModel { Title = "Heatmap", Subtitle = "Byte " + MainWindow.ComboBoxBitNumberHeatmap.GetValue(selectedIndex) };
                }
                heatMap.PlotType = PlotType.Cartesian;


                // The colour scale is fixed to the range 0 to 1 with a 500-step Jet palette, so
                // cells are coloured on that scale whatever the data's actual spread.
                heatMap.Axes.Add(new LinearColorAxis
                {
                    Position = AxisPosition.Bottom,
                    Palette = OxyPalettes.Jet(500),
                    Minimum = 0,
                    Maximum = 1
                });

                // StartPosition 1 and EndPosition 0 reverse the axis so that 0 is at the top, as
                // in image row order. The absolute limits stop panning and zooming 5 units beyond
                // the frame.
                var yAxis = new LinearAxis()
                {
                    Title = "Height",
                    TitleFontSize = 12,
                    EndPosition = 0,
                    StartPosition = 1,
                    IntervalLength = 100,
                    Minimum = 0,
                    Maximum = height,
                    AbsoluteMaximum = height + 5,
                    AbsoluteMinimum = -5
                };
                heatMap.Axes.Add(yAxis);

                // Placed at the top, with panning limited to one frame width on either side.
                var xAxis = new LinearAxis()
                {
                    Position = AxisPosition.Top,
                    Title = "Width",
                    IntervalLength = 100,
                    TitleFontSize = 12,
                    Minimum = 0,
                    Maximum = width,
                    AbsoluteMinimum = -width,
                    AbsoluteMaximum = width * 2
                };
                heatMap.Axes.Add(xAxis);

                // With Edge coordinates, the outer edges of the cells lie on the given bounds, so
                // a width-by-height array gets one unit per cell. X0 = width and Y0 = height place
                // index 0 of each dimension at the far end of its axis. The data's first dimension
                // runs along x, and Interpolate false draws each cell as a flat block.
                var heatMapSeries = new HeatMapSeries
                {
                    CoordinateDefinition = HeatMapCoordinateDefinition.Edge,
                    X0 = width,
                    X1 = 0,
                    Y0 = height,
                    Y1 = 0,
                    Data = heatmapData,
                    Interpolate = false
                };
                heatMap.Series.Add(heatMapSeries);

                // Assigning through the property rather than the field raises the change
                // notification for any bound view.
                this.Model = heatMap;
            }

            public PlotModel Model
            {
                get { return this.model; }
                set
                {
                    // Notifies only when a different reference is assigned, using the base class's
                    // RaisePropertyChanged.
                    if (this.model != value)
                    {
                        this.model = value;
                        this.RaisePropertyChanged(() => this.Model);
                    }
                }
            }
        }
    
}
