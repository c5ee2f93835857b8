/*
 * Counts how often each bit of a memory image is set across successive MemorySize-byte chunks of a
 * file, then turns those duty cycles into aging averages and report files. SNM_Computation drives
 * the run. It reads the file chunk by chunk and tiles each chunk into blocks. LocalPattern then
 * counts set bits (or cleared bits, in one mode) into bitcell and dutycycle, optionally moving
 * them through findNewRow and findNewColumn. After the last chunk, every duty cycle is binned and
 * given an aging table through calc_SNM, and the results go to text and CSV files in an SNM_Y_
 * subfolder beside the input. Histogram and heatmap arrays are static, so all instances share them
 * and each run replaces them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace TorriNia
{
    /// <summary>
    /// Holds one run's settings and results. Set Path, Width, Height, MemorySize,
    /// HistogramGranularity, Years, the ranges, Ref_SNM and the balancing settings before calling
    /// SNM_Computation, because that method reads them all and sizes every array from them.
    /// </summary>
    class SNM
    {
        /// <summary>
        /// Input file; SNM_Computation also derives the output folder and the SNM_Y_ subfolder name
        /// from it.
        /// </summary>
        private string path;
        /// <summary>
        /// Bytes per memory row. LocalPattern treats each row as Width * 8 bit columns, and Width *
        /// Height must not exceed MemorySize or the bit and heatmap indexing runs past the arrays.
        /// </summary>
        private int width;
        /// <summary>
        /// Number of memory rows that SNM_Computation tiles in BlockHeight steps.
        /// </summary>
        private int height;
        /// <summary>
        /// low_range and high_range bound the duty cycle band, inclusive at both ends, whose share
        /// of all bit cells is reported in the summary.
        /// </summary>
        private double low_range;
        private double high_range;
        /// <summary>
        /// Year-zero reference value. Degradation percentages are (ref_snm - value) / ref_snm *
        /// 100, so a zero here makes them infinite or NaN.
        /// </summary>
        private double ref_snm;
        /// <summary>
        /// Number of year entries averaged and reported. It can be at most seven, the length of
        /// each snmTable, or the averaging loop indexes past the table.
        /// </summary>
        private int years;
        private long filesize;
        /// <summary>
        /// Mode 0 counts set bits in place, mode 1 counts them at the mirrored position in the
        /// block, and mode 2 counts them at a position rotated by the chunk number. Mode 3 counts
        /// cleared bits in place. Modes 1 and 3 apply only every balancingRate-th chunk.
        /// </summary>
        private int balancingMode;
        /// <summary>
        /// Block width in bit columns, not bytes; blockHeight is in memory rows.
        /// </summary>
        private int blockWidth;
        private int blockHeight;
        /// <summary>
        /// Number of chunks the file splits into, rounded up. Every duty cycle is a bit cell's
        /// count divided by this value.
        /// </summary>
        private int chunkAmount;
        /// <summary>
        /// Period for modes 1 and 3. Zero makes the modulo in SNM_Computation throw
        /// DivideByZeroException whenever one of those modes is selected.
        /// </summary>
        private int balancingRate;
        /// <summary>
        /// Chunk length in bytes; each chunk is one full memory image of MemorySize * 8 bit cells.
        /// </summary>
        private int memorySize;
        private int wordSize;
        /// <summary>
        /// Per-band tallies bumped by calc_SNM and cleared by ResetHistograms. SNM_Computation
        /// declares locals with the same names, and the reports print those locals.
        /// </summary>
        private uint counter1 = 0;
        private uint counter2 = 0;
        private uint counter3 = 0;
        private uint counter4 = 0;
        private uint counter5 = 0;
        private uint counter6 = 0;
        /// <summary>
        /// Counts of all bit cells per duty cycle bin, HistogramGranularity entries long. Its total
        /// should equal MemorySize * 8, which printHistogram checks.
        /// </summary>
        private uint[] histogram;

        /// <summary>
        /// Per-bit bins, with bit 0 the least significant. They are static, so all instances share
        /// them, and each InitializeHistogramArraySize call replaces them.
        /// </summary>
        private static uint[] histogramLumaDutycyclesBit0;
        private static uint[] histogramLumaDutycyclesBit1;
        private static uint[] histogramLumaDutycyclesBit2;
        private static uint[] histogramLumaDutycyclesBit3;
        private static uint[] histogramLumaDutycyclesBit4;
        private static uint[] histogramLumaDutycyclesBit5;
        private static uint[] histogramLumaDutycyclesBit6;
        private static uint[] histogramLumaDutycyclesBit7;

        /// <summary>
        /// Refers to whichever snmTable calc_SNM chose for the latest bit cell; its entries are
        /// read by index as years.
        /// </summary>
        private double[] snm;

        /// <summary>
        /// Duty cycle per bit cell, indexed byte * 8 + (7 - bit) because each byte's bits are
        /// mirrored before counting. Cells never counted stay 0.
        /// </summary>
        private float[] dutycycle;
        /// <summary>
        /// Running count per bit cell across all chunks, with the same indexing as dutycycle.
        /// </summary>
        private int[] bitcell;
        private string directory;
        private string nameWithoutPathAndExtension;
        /// <summary>
        /// Number of equal-width bins spanning 0 to 1; it must be positive, since zero makes
        /// ReturnDutycycleArrayIndex return (uint)(-1), an index past any array.
        /// </summary>
        private int histogramGranularity;

        /// <summary>
        /// Width by Height grids that GenerateHeatmapData fills from the DCData arrays: one per bit
        /// plus three averages. They are static and reallocated every run.
        /// </summary>
        private static double[,] heatmapDataBit0;
        private static double[,] heatmapDataBit1;
        private static double[,] heatmapDataBit2;
        private static double[,] heatmapDataBit3;
        private static double[,] heatmapDataBit4;
        private static double[,] heatmapDataBit5;
        private static double[,] heatmapDataBit6;
        private static double[,] heatmapDataBit7;
        private static double[,] heatmapDataAVGLower4;
        private static double[,] heatmapDataAVGUpper4;
        private static double[,] heatmapDataAVGTotal;

        /// <summary>
        /// One duty cycle per byte position for each bit, plus the mean of bits 0 to 3, of bits 4
        /// to 7 and of all eight bits.
        /// </summary>
        private float[] DCData_bit0;
        private float[] DCData_bit1;
        private float[] DCData_bit2;
        private float[] DCData_bit3;
        private float[] DCData_bit4;
        private float[] DCData_bit5;
        private float[] DCData_bit6;
        private float[] DCData_bit7;
        private float[] DCData_avg_lower4;
        private float[] DCData_avg_upper4;
        private float[] DCData_avg;

        public int BalancingMode
        {
            get { return balancingMode; }
            set { balancingMode = value; }
        }

        public int BlockWidth
        {
            get { return blockWidth; }
            set { blockWidth = value; }
        }

        public int BlockHeight
        {
            get { return blockHeight; }
            set { blockHeight = value; }
        }

        public int BalancingRate
        {
            get { return balancingRate; }
            set { balancingRate = value; }
        }

        /// <summary>
        /// Static, so this returns the bins of the latest run of any instance. ResetHistograms
        /// zeros them at the end of SNM_Computation, after WriteDutyCycleData has copied them out.
        /// </summary>
        public static uint[] HistogramLumaDutycyclesBit0
        {
            get
            {
                return histogramLumaDutycyclesBit0;
            }

            set
            {
                histogramLumaDutycyclesBit0 = value;
            }
        }

        public static uint[] HistogramLumaDutycyclesBit1
        {
            get
            {
                return histogramLumaDutycyclesBit1;
            }

            set
            {
                histogramLumaDutycyclesBit1 = value;
            }
        }

        public static uint[] HistogramLumaDutycyclesBit2
        {
            get
            {
                return histogramLumaDutycyclesBit2;
            }

            set
            {
                histogramLumaDutycyclesBit2 = value;
            }
        }

        public static uint[] HistogramLumaDutycyclesBit3
        {
            get
            {
                return histogramLumaDutycyclesBit3;
            }

            set
            {
                histogramLumaDutycyclesBit3 = value;
            }
        }

        public static uint[] HistogramLumaDutycyclesBit4
        {
            get
            {
                return histogramLumaDutycyclesBit4;
            }

            set
            {
                histogramLumaDutycyclesBit4 = value;
            }
        }

        public static uint[] HistogramLumaDutycyclesBit5
        {
            get
            {
                return histogramLumaDutycyclesBit5;
            }

            set
            {
                histogramLumaDutycyclesBit5 = value;
            }
        }

        public static uint[] HistogramLumaDutycyclesBit6
        {
            get
            {
                return histogramLumaDutycyclesBit6;
            }

            set
            {
                histogramLumaDutycyclesBit6 = value;
            }
        }

        public static uint[] HistogramLumaDutycyclesBit7
        {
            get
            {
                return histogramLumaDutycyclesBit7;
            }

            set
            {
                histogramLumaDutycyclesBit7 = value;
            }
        }

        /// <summary>
        /// Keeps the last run's grid after SNM_Computation returns, since ResetHistograms does not
        /// touch the heatmaps.
        /// </summary>
        public static double[,] HeatmapDataBit0
        {
            get
            {
                return heatmapDataBit0;
            }

            set
            {
                heatmapDataBit0 = value;
            }
        }

        public static double[,] HeatmapDataBit1
        {
            get
            {
                return heatmapDataBit1;
            }

            set
            {
                heatmapDataBit1 = value;
            }
        }

        public static double[,] HeatmapDataBit2
        {
            get
            {
                return heatmapDataBit2;
            }

            set
            {
                heatmapDataBit2 = value;
            }
        }

        public static double[,] HeatmapDataBit3
        {
            get
            {
                return heatmapDataBit3;
            }

            set
            {
                heatmapDataBit3 = value;
            }
        }

        public static double[,] HeatmapDataBit4
        {
            get
            {
                return heatmapDataBit4;
            }

            set
            {
                heatmapDataBit4 = value;
            }
        }

        public static double[,] HeatmapDataBit5
        {
            get
            {
                return heatmapDataBit5;
            }

            set
            {
                heatmapDataBit5 = value;
            }
        }

        public static double[,] HeatmapDataBit6
        {
            get
            {
                return heatmapDataBit6;
            }

            set
            {
                heatmapDataBit6 = value;
            }
        }

        public static double[,] HeatmapDataBit7
        {
            get
            {
                return heatmapDataBit7;
            }

            set
            {
                heatmapDataBit7 = value;
            }
        }


        public static double[,] HeatmapDataAVGLower4
        {
            get
            {
                return heatmapDataAVGLower4;
            }

            set
            {
                heatmapDataAVGLower4 = value;
            }
        }

        public static double[,] HeatmapDataAVGUpper4
        {
            get
            {
                return heatmapDataAVGUpper4;
            }

            set
            {
                heatmapDataAVGUpper4 = value;
            }
        }

        public static double[,] HeatmapDataAVGTotal
        {
            get
            {
                return heatmapDataAVGTotal;
            }

            set
            {
                heatmapDataAVGTotal = value;
            }
        }

        public int HistogramGranularity
        {
            get
            {
                return histogramGranularity;
            }

            set
            {
                histogramGranularity = value;
            }
        }

        public int Width
        {
            get
            {
                return width;
            }

            set
            {
                width = value;
            }
        }

        public int Height
        {
            get
            {
                return height;
            }

            set
            {
                height = value;
            }
        }

        public string Path
        {
            get
            {
                return path;
            }

            set
            {
                path = value;
            }
        }

        public double Low_Range
        {
            get
            {
                return low_range;
            }

            set
            {
                low_range = value;
            }
        }

        public double High_Range
        {
            get
            {
                return high_range;
            }

            set
            {
                high_range = value;
            }
        }
        public double Ref_SNM
        {
            get
            {
                return ref_snm;
            }

            set
            {
                ref_snm = value;
            }
        }

        public int Years
        {
            get
            {
                return years;
            }

            set
            {
                years = value;
            }
        }

        public int MemorySize
        {
            get
            {
                return memorySize;
            }

            set
            {
                memorySize = value;
            }
        }

        public int WordSize
        {
            get
            {
                return wordSize;
            }

            set
            {
                wordSize = value;
            }
        }

        public long Filesize { get => filesize; set => filesize = value; }
        /// <summary>
        /// Six aging tables, one per duty cycle band chosen in calc_SNM, running from the most
        /// extreme band (table1) to the band around 0.5 (table6). The averaging loop reads entry k
        /// as year k + 1. Entry 6 feeds the risk percentages and, compared exactly, tells
        /// SNM_Computation which table was picked.
        /// </summary>
        private double[] snmTable1 = new double[] { 0.2370000034570694, 0.22699999809265137, 0.21799999475479126, 0.21199999749660492, 0.20800000429153442, 0.20200000703334808, 0.1979999989271164 };

        private double[] snmTable2 = new double[] { 0.25699999928474426, 0.24899999797344208, 0.24400000274181366, 0.2370000034570694, 0.2329999953508377, 0.2280000001192093, 0.22300000488758087 };

        private double[] snmTable3 = new double[] { 0.26100000739097595, 0.2549999952316284, 0.24799999594688416, 0.2409999966621399, 0.23899999260902405, 0.2329999953508377, 0.2290000021457672 };

        private double[] snmTable4 = new double[] { 0.26499998569488525, 0.25699999928474426, 0.25099998712539673, 0.24699999392032623, 0.24199999868869781, 0.23800000548362732, 0.2329999953508377 };

        private double[] snmTable5 = new double[] { 0.26600000262260437, 0.2590000033378601, 0.2549999952316284, 0.25, 0.24400000274181366, 0.2409999966621399, 0.23800000548362732 };

        private double[] snmTable6 = new double[] { 0.26600000262260437, 0.26100000739097595, 0.2540000081062317, 0.25, 0.2460000067949295, 0.24300000071525574, 0.23899999260902405 };

        /// <summary>
        /// Zeros the overall and per-bit bins and the field counters in place. The arrays must
        /// already exist, so this only works after InitializeHistogramArraySize, and all eight bit
        /// arrays must be as long as bit 0's.
        /// </summary>
        private void ResetHistograms()
        {
            for (int i = 0; i < histogram.Length; i++)
            {
                histogram[i] = 0;
            }

            for (int i = 0; i < histogramLumaDutycyclesBit0.Length; i++)
            {
                histogramLumaDutycyclesBit0[i] = 0;
                histogramLumaDutycyclesBit1[i] = 0;
                histogramLumaDutycyclesBit2[i] = 0;
                histogramLumaDutycyclesBit3[i] = 0;
                histogramLumaDutycyclesBit4[i] = 0;
                histogramLumaDutycyclesBit5[i] = 0;
                histogramLumaDutycyclesBit6[i] = 0;
                histogramLumaDutycyclesBit7[i] = 0;
            }

            counter1 = 0;
            counter2 = 0;
            counter3 = 0;
            counter4 = 0;
            counter5 = 0;
            counter6 = 0;
        }

        /// <summary>
        /// Copies the per-byte DCData values into the Width by Height grids, flipping rows so that
        /// memory row Height - 1 lands at j = 0. With Width 4 and Height 3, cell [1, 0] reads index
        /// (3 - 0 - 1) * 4 + 1 = 9. It needs the DCData arrays filled by SNM_Computation.
        /// </summary>
        private void GenerateHeatmapData()
        {
            for (int i = 0; i < Width; i++)
            {
                for (int j = 0; j < Height; j++)
                {
                    heatmapDataBit0[i, j] = DCData_bit0[(Height - j - 1) * Width + i];
                    heatmapDataBit1[i, j] = DCData_bit1[(Height - j - 1) * Width + i];
                    heatmapDataBit2[i, j] = DCData_bit2[(Height - j - 1) * Width + i];
                    heatmapDataBit3[i, j] = DCData_bit3[(Height - j - 1) * Width + i];
                    heatmapDataBit4[i, j] = DCData_bit4[(Height - j - 1) * Width + i];
                    heatmapDataBit5[i, j] = DCData_bit5[(Height - j - 1) * Width + i];
                    heatmapDataBit6[i, j] = DCData_bit6[(Height - j - 1) * Width + i];
                    heatmapDataBit7[i, j] = DCData_bit7[(Height - j - 1) * Width + i];

                    heatmapDataAVGLower4[i, j] = DCData_avg_lower4[(Height - j - 1) * Width + i];
                    heatmapDataAVGUpper4[i, j] = DCData_avg_upper4[(Height - j - 1) * Width + i];
                    heatmapDataAVGTotal[i, j] = DCData_avg[(Height - j - 1) * Width + i];
                }
            }
        }

        /// <summary>
        /// Picks the aging table by how far DC lies from 0.5, testing the outermost band first, so
        /// the first matching test wins. DC 0.07 fails the 0.05/0.95 test and passes the 0.1/0.9
        /// one, giving snmTable2; DC 0.5 reaches snmTable6. The last test holds for every number,
        /// so the else runs only for NaN, which leaves snm unchanged.
        /// </summary>
        private void calc_SNM(float DC)
        {
            if ((DC <= 0.05F) || (DC >= 0.95F))
            {
                snm = snmTable1;
                counter1 = counter1 + 1;
            }
            else if ((DC <= 0.1F) || (DC >= 0.9F))
            {
                snm = snmTable2;
                counter2 = counter2 + 1;
            }
            else if ((DC <= 0.2F) || (DC >= 0.8F))
            {
                snm = snmTable3;
                counter3 = counter3 + 1;
            }
            else if ((DC <= 0.3F) || (DC >= 0.7F))
            {
                snm = snmTable4;
                counter4 = counter4 + 1;
            }
            else if ((DC <= 0.4F) || (DC >= 0.6F))
            {
                snm = snmTable5;
                counter5 = counter5 + 1;
            }
            else if ((DC <= 0.5F) || (DC >= 0.5F))
            {
                snm = snmTable6;
                counter6 = counter6 + 1;
            }
            else
            {
                Console.WriteLine("\n******THERE IS A WRONG DutyCycle {0}\n", DC);
            }
        }

        /// <summary>
        /// Appends the overall histogram to the summary: a header of bin upper bounds, then each
        /// bin's share of all cells, then a check that every cell was binned. With granularity 4
        /// the header reads 0.25, 0.50, 0.75, 1.00.
        /// </summary>
        private void printHistogram(StreamWriter sw)
        {
            uint total = 0;

            sw.WriteLine();

            sw.Write("Histogram:");

            for (int i = 0; i < HistogramGranularity; i++)
            {
                sw.Write("\t{0:F2}", (float)(i + 1) / HistogramGranularity);
            }

            sw.WriteLine();
            sw.WriteLine("================================================================================================================\t\t");

            sw.Write("\t");
            for (int i = 0; i < histogram.Length; i++)
            {
                // Prints a fraction of all bit cells, not a count: with 8000 cells and 2000 in a
                // bin this prints 0.25.
                sw.Write("\t{0:F2}", (float)histogram[i] / (memorySize * 8));

                total += histogram[i];
            }

            // SNM_Computation bins every cell exactly once, so the sums match unless that pass was
            // skipped because the file gave no chunks.
            if (total != memorySize * 8)
            {
                sw.WriteLine();
                sw.Write("\t:THERE IS A WRONG HERE\tTotal = {0}\t{1}", total, memorySize * 8);
            }
            else
            {
                sw.Write("\tOK");
            }
        }
        /// <summary>
        /// Maps a duty cycle to its bin. Every bin but the last is half-open, [i/G, (i+1)/G), and
        /// the last also takes exactly 1. With G 10, 0.25 fails &lt; 0.1 and &lt; 0.2 and passes
        /// &lt; 0.3, giving bin 2; 1.0 gives bin 9. Negative values land in bin 0, and values above
        /// 1 or NaN are logged and also return 0.
        /// </summary>
        private uint ReturnDutycycleArrayIndex(float DC)
        {
            for (int i = 0; i < HistogramGranularity - 1; i++)
            {
                if (DC < ((float)(i + 1) / HistogramGranularity))
                {
                    return (uint)i;
                }
            }

            if (DC <= 1)
            {
                return (uint)(HistogramGranularity - 1);
            }

            Console.WriteLine("\n******THERE IS A WRONG DutyCycle {0}\n", DC);
            return 0;
        }
        /// <summary>
        /// Hands the results to the chart view models and writes the per-bit histogram CSV files.
        /// The output folder must already exist, which CreateSubDirectory arranges earlier in
        /// SNM_Computation.
        /// </summary>
        private void WriteDutyCycleData()
        {
            // BoxPlotViewModel is assigned this instance's DCData arrays, which ResetHistograms
            // leaves untouched.
            BoxPlotViewModel.DCData_bit0 = DCData_bit0;
            BoxPlotViewModel.DCData_bit1 = DCData_bit1;
            BoxPlotViewModel.DCData_bit2 = DCData_bit2;
            BoxPlotViewModel.DCData_bit3 = DCData_bit3;
            BoxPlotViewModel.DCData_bit4 = DCData_bit4;
            BoxPlotViewModel.DCData_bit5 = DCData_bit5;
            BoxPlotViewModel.DCData_bit6 = DCData_bit6;
            BoxPlotViewModel.DCData_bit7 = DCData_bit7;

            // New arrays are assigned and then filled element by element from the static bins,
            // which ResetHistograms zeroes later in SNM_Computation.
            HistogramViewModel.HistogramLumaDutycyclesBit0 = new uint[HistogramGranularity];
            HistogramViewModel.HistogramLumaDutycyclesBit1 = new uint[HistogramGranularity];
            HistogramViewModel.HistogramLumaDutycyclesBit2 = new uint[HistogramGranularity];
            HistogramViewModel.HistogramLumaDutycyclesBit3 = new uint[HistogramGranularity];
            HistogramViewModel.HistogramLumaDutycyclesBit4 = new uint[HistogramGranularity];
            HistogramViewModel.HistogramLumaDutycyclesBit5 = new uint[HistogramGranularity];
            HistogramViewModel.HistogramLumaDutycyclesBit6 = new uint[HistogramGranularity];
            HistogramViewModel.HistogramLumaDutycyclesBit7 = new uint[HistogramGranularity];

            for (int i = 0; i < HistogramGranularity; i++)
            {
                HistogramViewModel.HistogramLumaDutycyclesBit0[i] = HistogramLumaDutycyclesBit0[i];
                HistogramViewModel.HistogramLumaDutycyclesBit1[i] = HistogramLumaDutycyclesBit1[i];
                HistogramViewModel.HistogramLumaDutycyclesBit2[i] = HistogramLumaDutycyclesBit2[i];
                HistogramViewModel.HistogramLumaDutycyclesBit3[i] = HistogramLumaDutycyclesBit3[i];
                HistogramViewModel.HistogramLumaDutycyclesBit4[i] = HistogramLumaDutycyclesBit4[i];
                HistogramViewModel.HistogramLumaDutycyclesBit5[i] = HistogramLumaDutycyclesBit5[i];
                HistogramViewModel.HistogramLumaDutycyclesBit6[i] = HistogramLumaDutycyclesBit6[i];
                HistogramViewModel.HistogramLumaDutycyclesBit7[i] = HistogramLumaDutycyclesBit7[i];
            }

            // Nine semicolon-separated files in the SNM_Y_ subfolder, one per bit and one
            // combined. A file of the same name is overwritten.
            using (StreamWriter swbit0 = new StreamWriter(directory + "\\SNM_Y_" + nameWithoutPathAndExtension + "\\DC_bit0.csv"))
            using (StreamWriter swbit1 = new StreamWriter(directory + "\\SNM_Y_" + nameWithoutPathAndExtension + "\\DC_bit1.csv"))
            using (StreamWriter swbit2 = new StreamWriter(directory + "\\SNM_Y_" + nameWithoutPathAndExtension + "\\DC_bit2.csv"))
            using (StreamWriter swbit3 = new StreamWriter(directory + "\\SNM_Y_" + nameWithoutPathAndExtension + "\\DC_bit3.csv"))
            using (StreamWriter swbit4 = new StreamWriter(directory + "\\SNM_Y_" + nameWithoutPathAndExtension + "\\DC_bit4.csv"))
            using (StreamWriter swbit5 = new StreamWriter(directory + "\\SNM_Y_" + nameWithoutPathAndExtension + "\\DC_bit5.csv"))
            using (StreamWriter swbit6 = new StreamWriter(directory + "\\SNM_Y_" + nameWithoutPathAndExtension + "\\DC_bit6.csv"))
            using (StreamWriter swbit7 = new StreamWriter(directory + "\\SNM_Y_" + nameWithoutPathAndExtension + "\\DC_bit7.csv"))
            using (StreamWriter swall = new StreamWriter(directory + "\\SNM_Y_" + nameWithoutPathAndExtension + "\\DC_total.csv"))
            {
                swbit0.WriteLine(";Bit_0");
                swbit1.WriteLine(";Bit_1");
                swbit2.WriteLine(";Bit_2");
                swbit3.WriteLine(";Bit_3");
                swbit4.WriteLine(";Bit_4");
                swbit5.WriteLine(";Bit_5");
                swbit6.WriteLine(";Bit_6");
                swbit7.WriteLine(";Bit_7");

                swall.WriteLine(";Bit_0;Bit_1;Bit_2;Bit_3;Bit_4;Bit_5;Bit_6;Bit_7");

                int binCount = HistogramLumaDutycyclesBit0.Length;
                string binLabel;
                for (int i = 0; i < HistogramGranularity; i++)
                {
                    // Labels use the bin count L: bin i reads [i/L - (i+1)/L), and the last bin
                    // closes with ] because ReturnDutycycleArrayIndex puts exactly 1 there. With 4
                    // bins the labels are [0 - 0.25), [0.25 - 0.5), [0.5 - 0.75) and [0.75 - 1].
                    if (i != binCount - 1)
                    {
                        binLabel = "[" + Math.Round(((double)i / binCount), 2) + " - " + Math.Round(((double)(i + 1) / binCount), 2) + ")";
                    }
                    else
                    {
                        binLabel = "[" + Math.Round(((double)i / binCount), 2) + " - " + Math.Round(((double)(i + 1) / binCount), 2) + "]";
                    }

                    // The label is a string, so {0:F2} writes it unchanged; the bin count follows
                    // the semicolon.
                    swbit0.WriteLine("{0:F2};" + HistogramLumaDutycyclesBit0[i], binLabel);
                    swbit1.WriteLine("{0:F2};" + HistogramLumaDutycyclesBit1[i], binLabel);
                    swbit2.WriteLine("{0:F2};" + HistogramLumaDutycyclesBit2[i], binLabel);
                    swbit3.WriteLine("{0:F2};" + HistogramLumaDutycyclesBit3[i], binLabel);
                    swbit4.WriteLine("{0:F2};" + HistogramLumaDutycyclesBit4[i], binLabel);
                    swbit5.WriteLine("{0:F2};" + HistogramLumaDutycyclesBit5[i], binLabel);
                    swbit6.WriteLine("{0:F2};" + HistogramLumaDutycyclesBit6[i], binLabel);
                    swbit7.WriteLine("{0:F2};" + HistogramLumaDutycyclesBit7[i], binLabel);

                    swall.WriteLine("{0:F2};" + HistogramLumaDutycyclesBit0[i] + ";" + HistogramLumaDutycyclesBit1[i] + ";"
                        + HistogramLumaDutycyclesBit2[i] + ";" + HistogramLumaDutycyclesBit3[i] + ";" + HistogramLumaDutycyclesBit4[i] + ";"
                        + HistogramLumaDutycyclesBit5[i] + ";" + HistogramLumaDutycyclesBit6[i] + ";" + HistogramLumaDutycyclesBit7[i], binLabel);
                }
            }
        }

        /// <summary>
        /// Allocates fresh, zeroed bins of HistogramGranularity entries and per-byte arrays of
        /// MemorySize entries, replacing whatever an earlier run left. Call it only after
        /// MemorySize and HistogramGranularity are set.
        /// </summary>
        private void InitializeHistogramArraySize()
        {
            histogram = new uint[HistogramGranularity];

            histogramLumaDutycyclesBit0 = new uint[HistogramGranularity];
            histogramLumaDutycyclesBit1 = new uint[HistogramGranularity];
            histogramLumaDutycyclesBit2 = new uint[HistogramGranularity];
            histogramLumaDutycyclesBit3 = new uint[HistogramGranularity];
            histogramLumaDutycyclesBit4 = new uint[HistogramGranularity];
            histogramLumaDutycyclesBit5 = new uint[HistogramGranularity];
            histogramLumaDutycyclesBit6 = new uint[HistogramGranularity];
            histogramLumaDutycyclesBit7 = new uint[HistogramGranularity];

            DCData_bit0 = new float[MemorySize];
            DCData_bit1 = new float[MemorySize];
            DCData_bit2 = new float[MemorySize];
            DCData_bit3 = new float[MemorySize];
            DCData_bit4 = new float[MemorySize];
            DCData_bit5 = new float[MemorySize];
            DCData_bit6 = new float[MemorySize];
            DCData_bit7 = new float[MemorySize];

            DCData_avg_lower4 = new float[MemorySize];
            DCData_avg_upper4 = new float[MemorySize];
            DCData_avg = new float[MemorySize];
        }

        /// <summary>
        /// Echoes the main settings to the console for checking.
        /// </summary>
        private void TestInputs()
        {
            Console.WriteLine("Testing SNM Input Data");
            Console.WriteLine(Low_Range);
            Console.WriteLine(High_Range);
            Console.WriteLine(Years);
            Console.WriteLine(Ref_SNM);
            Console.WriteLine(Width);
            Console.WriteLine(Height);
            Console.WriteLine(HistogramGranularity);
            Console.WriteLine("////////////////");
        }

        private void CreateSubDirectory()
        {
            try
            {
                // Determine whether the directory exists.
                if (Directory.Exists(directory + "\\SNM_Y_" + nameWithoutPathAndExtension))
                {
                    try
                    {
                        var tmpPath = directory + "\\SNM_Y_" + nameWithoutPathAndExtension;
                        IEnumerable<string> tmpFiles = Directory.EnumerateFiles(tmpPath);
                        foreach (var filepath in tmpFiles)
                        {
                            File.Delete(filepath);
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }

                    // The folder already exists, so the creation step below is skipped.
                    return;
                }

                // Try to create the directory.
                Directory.CreateDirectory(directory + "\\SNM_Y_" + nameWithoutPathAndExtension);

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                throw;
            }
        }

        /// <summary>
        /// Row half of the mode 2 remap. It treats the block as W * H positions, offsets position W
        /// - column - 1 by shiftAmount, and wraps past the last index. It then moves the row up by
        /// the whole rows crossed, wrapping below zero to the bottom. With W 4, H 2, shift 5,
        /// column 1 and row 0: indexMax is 7, start is 2, the position is 7 (not past 7),
        /// rowShifted is 1, and row 0 - 1 wraps to 1.
        /// </summary>
        private int findNewRow(int block_Width, int block_Height, int shiftAmount, int currentRow, int currentColumn)
        {
            int row, indexStart, indexMax, positionShifted, rowShifted;

            indexMax = block_Width * block_Height - 1;
            indexStart = block_Width - currentColumn - 1;

            // shiftAmount is below W * H, so one subtraction of indexMax brings the position back
            // into range.
            if ((shiftAmount + indexStart) <= indexMax)
            {
                positionShifted = shiftAmount + indexStart;
            }
            else
            {
                positionShifted = (shiftAmount + indexStart) - indexMax;
            }

            rowShifted = positionShifted / block_Width;

            // rowShifted is at most H - 1, so adding a negative shortfall to block_Height keeps
            // the row inside the block.
            if ((currentRow - rowShifted) >= 0)
            {
                row = currentRow - rowShifted;
            }
            else
            {
                row = block_Height - Math.Abs(currentRow - rowShifted);
            }
            return row;
        }

        /// <summary>
        /// Column half of the mode 2 remap: (currentColumn - shiftAmount) modulo block_Width,
        /// brought into 0 to block_Width - 1 for negative differences. With width 4 and shift 5,
        /// column 1 gives -4, a multiple of 4, so 0; column 2 gives -3, so 4 - 3 = 1.
        /// </summary>
        private int findNewColumn(int block_Width, int shiftAmount, int currentColumn)
        {
            int column;

            // A non-negative difference needs only the plain modulo.
            if ((currentColumn - shiftAmount) >= 0)
            {
                column = (currentColumn - shiftAmount) % (block_Width);
            }
            else if ((Math.Abs(currentColumn - shiftAmount) % block_Width) == 0)
            {
                column = 0;
            }
            else
            {
                column = block_Width - (Math.Abs(currentColumn - shiftAmount) % block_Width);
            }
            return column;
        }

        /// <summary>
        /// Adds one block of one chunk to the running counts. The block starts at bit row
        /// bitPosition[0] and bit column bitPosition[1] of a grid Width * 8 columns wide.
        /// blockWidth and blockHeight can be smaller than the configured sizes at the grid edges.
        /// Each counted cell's duty cycle is recomputed as count / chunkAmount, so values are final
        /// only after the last chunk. Modes outside 0 to 3 count nothing.
        /// </summary>
        private void LocalPattern(BitArray inputArray, int[] bitPosition, int blockWidth, int blockHeight, int mode, int frameCounter)
        {
            var row = bitPosition[0];
            var column = bitPosition[1];
            var blockSize = blockHeight * blockWidth;
            // Mode 2 rotates by one position per chunk and wraps after blockSize chunks: chunk 9
            // in a 4 by 2 block shifts by 1.
            var shiftAmount = frameCounter % blockSize;

            for (int j = 0; j < blockHeight; j++)
            {
                for (int k = 0; k < blockWidth; k++)
                {
                    // bitcounterNeg is the same cell seen from the opposite corner of the block:
                    // in a 4 by 2 block, (j 0, k 1) maps to (1, 2).
                    int bitcounterPos = ((row + j) * Width * 8) + (column + k);
                    int bitcounterNeg = ((row + blockHeight - 1 - j) * Width * 8) + (column + blockWidth - 1 - k);

                    switch (mode)
                    {
                        case 0:
                            if (inputArray[bitcounterPos])
                            {
                                dutycycle[bitcounterPos] = (float)(++bitcell[bitcounterPos]) / chunkAmount;
                            }
                            break;

                        // A set bit is credited to the mirrored cell rather than to its own.
                        case 1:
                            if (inputArray[bitcounterPos])
                            {
                                dutycycle[bitcounterNeg] = (float)(++bitcell[bitcounterNeg]) / chunkAmount;
                            }
                            break;

                        // The target cell comes from findNewRow and findNewColumn for this chunk's
                        // shift, relative to the block origin.
                        case 2:
                            if (inputArray[bitcounterPos])
                            {
                                int newColumn = findNewColumn(blockWidth, shiftAmount, k);
                                int newRow = findNewRow(blockWidth, blockHeight, shiftAmount, j, k);
                                int newBitcounterPos = ((row + newRow) * Width * 8) + (column + newColumn);
                                dutycycle[newBitcounterPos] = (float)(++bitcell[newBitcounterPos]) / chunkAmount;
                            }
                            break;

                        // Counts cleared bits instead, which gives the duty cycle of the inverted
                        // image.
                        case 3:
                            if (!inputArray[bitcounterPos])
                            {
                                dutycycle[bitcounterPos] = (float)(++bitcell[bitcounterPos]) / chunkAmount;
                            }
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Packs a BitArray back into bytes. The byte count rounds Length / 8 down, so Length must
        /// be a multiple of 8 for CopyTo to have room for every bit.
        /// </summary>
        public static byte[] BitArrayToByteArray(BitArray bits)
        {
            byte[] ret = new byte[bits.Length / 8];

            bits.CopyTo(ret, 0);

            return ret;
        }

        /// <summary>
        /// Mirrors the bit order inside each byte in place and returns the same array. BitArray
        /// built from bytes stores bit 0 first, so afterwards index 8n holds bit 7 of byte n: a
        /// byte of 1 moves its set bit from index 0 to index 7. BitArray(byte[]) always gives a
        /// length that is a multiple of 8, as this method needs.
        /// </summary>
        public static BitArray ReverseBytesInBitArray(BitArray bits)
        {
            for (int i = 0; i < bits.Length; i += 8)
            {
                // Four swaps per byte, of positions j and 7 - j, reverse all eight bits.
                for (int j = 0; j < 4; j++)
                {
                    int k = i + j;
                    var tmp = bits[k];
                    bits[k] = bits[i + 8 - j - 1];
                    bits[i + 8 - j - 1] = tmp;
                }
            }

            return bits;
        }

        /// <summary>
        /// Runs the whole analysis, and does nothing if Path does not exist. Otherwise it prepares
        /// the output folder and arrays, counts bits chunk by chunk, and derives per-bit duty
        /// cycles, histograms and aging averages. It then writes the summary and CSV files, feeds
        /// the view models, builds the heatmaps and resets the bins. Any exception inside the main
        /// try is logged and rethrown as FileNotFoundException.
        /// </summary>
        public void SNM_Computation()
        {
            if (File.Exists(Path))
            {
                var fi = new FileInfo(Path);

                directory = System.IO.Path.GetDirectoryName(Path);
                nameWithoutPathAndExtension = System.IO.Path.GetFileNameWithoutExtension(Path);

                CreateSubDirectory();

                double mean = 0, sumOfSquares = 0, variance = 0, stdev = 0;
                int cellsInRange = 0;
                int Matrix_Size = MemorySize * 8;

                // calc_SNM later repoints snm at one of the seven-entry tables, so Years above
                // seven fails in the averaging loop rather than here.
                snm = new double[Years];

                // Heatmaps are reallocated every run, so readers of the static properties see new
                // arrays afterwards.
                heatmapDataBit0 = new double[Width, Height];
                heatmapDataBit1 = new double[Width, Height];
                heatmapDataBit2 = new double[Width, Height];
                heatmapDataBit3 = new double[Width, Height];
                heatmapDataBit4 = new double[Width, Height];
                heatmapDataBit5 = new double[Width, Height];
                heatmapDataBit6 = new double[Width, Height];
                heatmapDataBit7 = new double[Width, Height];
                heatmapDataAVGLower4 = new double[Width, Height];
                heatmapDataAVGUpper4 = new double[Width, Height];
                heatmapDataAVGTotal = new double[Width, Height];

                // One chunk buffer is reused for every read, while bitcell and dutycycle cover
                // every bit of one memory image.
                var chunkread = new byte[MemorySize];
                bitcell = new int[MemorySize * 8];
                dutycycle = new float[MemorySize * 8];

                var SNM_AVERAGE = new double[Years];

                InitializeHistogramArraySize();

                // Ceiling division: a 2500-byte file with MemorySize 1000 gives 3 chunks.
                // MemorySize zero throws DivideByZeroException here, outside the try, so it is not
                // wrapped.
                if (fi.Length % MemorySize == 0)
                    chunkAmount = ((int)fi.Length / MemorySize);
                else
                    chunkAmount = ((int)fi.Length / MemorySize) + 1;

                Console.WriteLine("File Size: {0}, Memory Size: {1}, Chunks: {2}, Wordsize: {3}, Width: {4}, Height: {5}",
                    fi.Length, MemorySize, chunkAmount, WordSize, Width, Height);


                int[] bitPosition = new int[2];
                int chunkCounter = 0;

                try
                {
                    using (FileStream fileChunkRead = new FileStream(Path, FileMode.Open, FileAccess.Read))
                    {
                        int bytesRead;
                        int rowsLeft;
                        int bitColumnsLeft;
                        int newBalancingMode;

                        // The loop ends when Read returns 0 at the end of the file.
                        while ((bytesRead = fileChunkRead.Read(chunkread, 0, chunkread.Length)) > 0)
                        {
                            // A short last chunk leaves no bytes of the previous chunk behind.
                            Array.Clear(chunkread, bytesRead, chunkread.Length - bytesRead);
                            BitArray b = new BitArray(chunkread);
                            // After mirroring, index byte * 8 holds the most significant bit. The
                            // later pass relies on this order when it takes dutycycle[j] as bit 7.
                            b = ReverseBytesInBitArray(b);

                            // Modes 0 and 2 apply to every chunk. Modes 1 and 3 apply only when
                            // the 1-based chunk number is a multiple of BalancingRate, with mode 0
                            // otherwise. With rate 3, chunks 3, 6 and 9 use the mode and the rest
                            // count plainly.
                            if ((BalancingMode == 0) || (BalancingMode == 2))
                            {
                                newBalancingMode = BalancingMode;
                            }
                            else
                            {
                                if ((chunkCounter + 1) % BalancingRate == 0)
                                {
                                    newBalancingMode = BalancingMode;
                                }
                                else
                                {
                                    newBalancingMode = 0;
                                }
                            }

                            // Tallies of each tile shape used in this chunk.
                            int c1 = 0;
                            int c2 = 0;
                            int c3 = 0;
                            int c4 = 0;

                            // rowsLeft and bitColumnsLeft hold the rows and bit columns not yet
                            // covered, so the last tile in each direction is cut to what remains.
                            rowsLeft = Height;
                            for (int j = 0; j < Height; j += BlockHeight)
                            {
                                bitColumnsLeft = Width * 8;
                                for (int k = 0; k < Width * 8; k += BlockWidth)
                                {
                                    bitPosition = new int[] { j, k };

                                    // Edge example: Width 3 gives 24 bit columns. With BlockWidth
                                    // 10, tiles start at columns 0, 10 and 20 with 24, 14 and 4
                                    // columns left, so the third tile is 4 wide.
                                    if ((rowsLeft < BlockHeight) && (bitColumnsLeft < BlockWidth))
                                    {
                                        c1 += 1;
                                        LocalPattern(b, bitPosition, bitColumnsLeft, rowsLeft, newBalancingMode, chunkCounter);
                                    }
                                    else if (bitColumnsLeft < BlockWidth)
                                    {
                                        c2 += 1;
                                        LocalPattern(b, bitPosition, bitColumnsLeft, BlockHeight, newBalancingMode, chunkCounter);
                                    }
                                    else if (rowsLeft < BlockHeight)
                                    {
                                        c3 += 1;
                                        LocalPattern(b, bitPosition, BlockWidth, rowsLeft, newBalancingMode, chunkCounter);
                                    }
                                    else
                                    {
                                        c4 += 1;
                                        LocalPattern(b, bitPosition, BlockWidth, BlockHeight, newBalancingMode, chunkCounter);
                                    }
                                    bitColumnsLeft -= BlockWidth;
                                }
                                rowsLeft -= BlockHeight;
                            }

                            // chunkCounter supplies both mode 2's shift and the BalancingRate
                            // test, so it must advance only after the chunk is counted.
                            chunkCounter += 1;
                            Console.WriteLine("Processed chunk {0} of {1}!!", chunkCounter, chunkAmount);
                        }
                    }

                    Console.WriteLine("{0} chunks processed in total", chunkCounter);

                    // An empty file gives zero chunks and skips the per-bit pass, but the summary
                    // below is still written from zeroed data.
                    if (chunkAmount == 0)
                    {
                        Console.WriteLine("Error, no chunks processed");
                    }
                    else
                    {
                        int counter = 0;
                        // These locals hide the counter fields, so the band counts in the reports
                        // come from the snm[6] chain below, not from calc_SNM's field counters.
                        uint counter1 = 0;
                        uint counter2 = 0;
                        uint counter3 = 0;
                        uint counter4 = 0;
                        uint counter5 = 0;
                        uint counter6 = 0;
                        // Each risk is the drop from Ref_SNM to a table's entry 6, in percent:
                        // Ref_SNM 0.3 and an entry of 0.24 give 20%. riskPercentage7Year comes
                        // from snmTable6.
                        double riskPercentage1Year = ((Ref_SNM - snmTable1[6]) / Ref_SNM) * 100;
                        double riskPercentage2Year = ((Ref_SNM - snmTable2[6]) / Ref_SNM) * 100;
                        double riskPercentage3Year = ((Ref_SNM - snmTable3[6]) / Ref_SNM) * 100;
                        double riskPercentage4Year = ((Ref_SNM - snmTable4[6]) / Ref_SNM) * 100;
                        double riskPercentage5Year = ((Ref_SNM - snmTable5[6]) / Ref_SNM) * 100;
                        double riskPercentage7Year = ((Ref_SNM - snmTable6[6]) / Ref_SNM) * 100;

                        // Walks the cells one byte at a time, with counter as the byte index, so
                        // each DCData array gets MemorySize entries. Because of the bit mirroring,
                        // dutycycle[j] is bit 7 and dutycycle[j + 7] is bit 0.
                        for (int j = 0; j < MemorySize * 8; j += 8)
                        {
                            HistogramLumaDutycyclesBit7[ReturnDutycycleArrayIndex(dutycycle[j])]++;
                            DCData_bit7[counter] = dutycycle[j];
                            HistogramLumaDutycyclesBit6[ReturnDutycycleArrayIndex(dutycycle[j + 1])]++;
                            DCData_bit6[counter] = dutycycle[j + 1];
                            HistogramLumaDutycyclesBit5[ReturnDutycycleArrayIndex(dutycycle[j + 2])]++;
                            DCData_bit5[counter] = dutycycle[j + 2];
                            HistogramLumaDutycyclesBit4[ReturnDutycycleArrayIndex(dutycycle[j + 3])]++;
                            DCData_bit4[counter] = dutycycle[j + 3];
                            HistogramLumaDutycyclesBit3[ReturnDutycycleArrayIndex(dutycycle[j + 4])]++;
                            DCData_bit3[counter] = dutycycle[j + 4];
                            HistogramLumaDutycyclesBit2[ReturnDutycycleArrayIndex(dutycycle[j + 5])]++;
                            DCData_bit2[counter] = dutycycle[j + 5];
                            HistogramLumaDutycyclesBit1[ReturnDutycycleArrayIndex(dutycycle[j + 6])]++;
                            DCData_bit1[counter] = dutycycle[j + 6];
                            HistogramLumaDutycyclesBit0[ReturnDutycycleArrayIndex(dutycycle[j + 7])]++;
                            DCData_bit0[counter] = dutycycle[j + 7];

                            // lowerBits sums bits 3 to 0 (offsets 4 to 7), and upperBits sums bits
                            // 7 to 4 (offsets 0 to 3).
                            float lowerBits = dutycycle[j + 4] + dutycycle[j + 5] + dutycycle[j + 6] + dutycycle[j + 7];
                            float upperBits = dutycycle[j + 0] + dutycycle[j + 1] + dutycycle[j + 2] + dutycycle[j + 3];

                            DCData_avg_lower4[counter] = lowerBits / 4;
                            DCData_avg_upper4[counter] = upperBits / 4;
                            DCData_avg[counter] = (lowerBits + upperBits) / 8;

                            counter++;

                            // Per-cell pass over the byte's eight bits. Every cell feeds the
                            // overall histogram, the running sum for the mean, the in-range count
                            // and the aging averages.
                            for (int i = 0; i < 8; i++)
                            {
                                histogram[ReturnDutycycleArrayIndex(dutycycle[j + i])]++;

                                mean = mean + dutycycle[j + i];
                                // Cells equal to either range end count as inside.
                                if ((dutycycle[j + i] >= Low_Range) && (dutycycle[j + i] <= High_Range))
                                {
                                    cellsInRange = cellsInRange + 1;
                                }

                                // Besides setting snm, calc_SNM bumps the field counters.
                                calc_SNM(dutycycle[j + i]);

                                // Exact equality works here because snm refers to one of the
                                // tables and their entries 6 differ. The chain therefore
                                // identifies which band calc_SNM chose, checking table1 first.
                                if (snm[6] == snmTable1[6])
                                {
                                    counter1 = counter1 + 1;
                                }
                                else if (snm[6] == snmTable2[6])
                                {
                                    counter2 = counter2 + 1;
                                }
                                else if (snm[6] == snmTable3[6])
                                {
                                    counter3 = counter3 + 1;
                                }
                                else if (snm[6] == snmTable4[6])
                                {
                                    counter4 = counter4 + 1;
                                }
                                else if (snm[6] == snmTable5[6])
                                {
                                    counter5 = counter5 + 1;
                                }
                                else if (snm[6] == snmTable6[6])
                                {
                                    counter6 = counter6 + 1;
                                }

                                // Adds the chosen table year by year. Years above 7 indexes past
                                // the table and ends in the catch below.
                                for (int k = 0; k < Years; k++)
                                {
                                    SNM_AVERAGE[k] = SNM_AVERAGE[k] + snm[k];
                                }
                            }
                        }

                        // Writes the six risk percentages and band counts in reverse table order,
                        // table6 first, and gives the same two rows to
                        // HistogramSNMDegradationViewModel.
                        using (StreamWriter sw2 = new StreamWriter(directory + "\\SNM_Y_" + nameWithoutPathAndExtension + "\\SNM_Degradation_Histogram.csv"))
                        {
                            sw2.WriteLine(";{0:F2}%;{1:F2}%;{2:F2}%;{3:F2}%;{4:F2}%;{5:F2}%", riskPercentage7Year, riskPercentage5Year, riskPercentage4Year, riskPercentage3Year, riskPercentage2Year, riskPercentage1Year);
                            sw2.WriteLine("Occurences of SNM degradation [7 years];{0};{1};{2};{3};{4};{5}", counter6, counter5, counter4, counter3, counter2, counter1);

                            HistogramSNMDegradationViewModel.OccurencesOfDegradation = new uint[] { counter6, counter5, counter4, counter3, counter2, counter1 };
                            HistogramSNMDegradationViewModel.PercentageOfDegradation = new double[] { riskPercentage7Year, riskPercentage5Year, riskPercentage4Year, riskPercentage3Year, riskPercentage2Year, riskPercentage1Year };
                        }
                    }

                    // mean, so far the sum of all duty cycles, becomes their mean, and SNM_AVERAGE
                    // the mean value per year, across all MemorySize * 8 cells.
                    mean = mean / (MemorySize * 8);

                    for (int k = 0; k < Years; k++)
                    {
                        SNM_AVERAGE[k] = SNM_AVERAGE[k] / (MemorySize * 8);
                    }

                    for (int j = 0; j < MemorySize * 8; j++)
                    {
                        sumOfSquares = sumOfSquares + (dutycycle[j] * dutycycle[j]);
                    }

                    // Variance is the mean of squares minus the squared mean: cells of 0 and 1
                    // give 1 / 2 - 0.5 * 0.5 = 0.25, a standard deviation of 0.5.
                    variance = sumOfSquares / Matrix_Size - mean * mean;
                    stdev = Math.Sqrt(variance);

                    BoxPlotViewModel.Path = (directory + "\\SNM_Y_" + nameWithoutPathAndExtension + "\\Boxplot_Data.csv");
                    // The summary file is overwritten on every run.
                    using (StreamWriter sw = new StreamWriter(directory + "\\SNM_Y_" + nameWithoutPathAndExtension + "\\SNM_Summary.txt"))
                    {
                        sw.WriteLine("Done. Processed {0} chunks.", chunkAmount);
                        sw.WriteLine();
                        sw.WriteLine("SNM Analysis (average, degradation):");
                        sw.WriteLine("------------------------------------");
                        // Year 0 shows Ref_SNM with no loss. Each later line shows that year's
                        // averaged value and its percentage drop from Ref_SNM.
                        sw.WriteLine("After 0 year: {0:F3} V, {1:F0}%", Ref_SNM, 0.0f);
                        for (int i = 0; i < Years; i++)
                        {
                            sw.WriteLine("After {0} year: {1:F3} V, {2:F0}%", i + 1, SNM_AVERAGE[i], ((Ref_SNM - SNM_AVERAGE[i]) / Ref_SNM) * 100);
                        }
                        sw.WriteLine();
                        sw.WriteLine("Duty Cycle Analysis:");
                        sw.WriteLine("----------------------");
                        sw.WriteLine("mean: {0:F2}, STDV: {1:F2}", mean, stdev);
                        sw.WriteLine();

                        // Share of all cells whose duty cycle lies within Low_Range to High_Range,
                        // in percent.
                        sw.WriteLine("The percentage of duty cycles in the range [{0:F1} to {1:F1}] where the NBTI degradation is minimum: {2:F0}%", Low_Range, High_Range, (double)cellsInRange * 100 / (Matrix_Size));


                        printHistogram(sw);

                        sw.WriteLine();
                        sw.WriteLine();
                        sw.WriteLine();
                        // These print the local band counts. The labels repeat calc_SNM's tests,
                        // and the last band holds every cell not caught by an earlier one.
                        sw.WriteLine("Duty Cycles in Range ((DC <= 0.05F) || (DC >= 0.95F)): \t{0}", counter1);
                        sw.WriteLine("Duty Cycles in Range ((DC <= 0.1F)  || (DC >= 0.9F)): \t{0}", counter2);
                        sw.WriteLine("Duty Cycles in Range ((DC <= 0.2F)  || (DC >= 0.8F)): \t{0}", counter3);
                        sw.WriteLine("Duty Cycles in Range ((DC <= 0.3F)  || (DC >= 0.7F)): \t{0}", counter4);
                        sw.WriteLine("Duty Cycles in Range ((DC <= 0.4F)  || (DC >= 0.6F)): \t{0}", counter5);
                        sw.WriteLine("Duty Cycles in Range ((DC <= 0.5F)  || (DC >= 0.5F)): \t{0}", counter6);
                    }

                    Console.WriteLine("Everything correct 'til here!");
                    // Must run before ResetHistograms, because it copies the bins that
                    // ResetHistograms zeroes.
                    WriteDutyCycleData();

                    // The heatmaps need the DCData arrays filled in the per-byte pass above.
                    GenerateHeatmapData();

                    // Clears the bins and field counters; the heatmaps and DCData arrays keep this
                    // run's values.
                    ResetHistograms();
                }
                catch (Exception e)
                {
                    Console.WriteLine("Error opening file ‘{0}’. \n {1}", Path, e);
                    // Every failure in the block, not only a failure to open the file, surfaces as
                    // FileNotFoundException with the original exception as its inner exception.
                    throw new System.IO.FileNotFoundException("Error opening file: " + Path, e);
                }
            }
        }
    }
}
