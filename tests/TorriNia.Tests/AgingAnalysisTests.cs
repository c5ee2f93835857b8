using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using OxyPlot.Axes;
using OxyPlot.Series;
using Xunit;

namespace TorriNia.Tests
{
    // SNM and the view models keep static state, so these tests run one after another.
    public class AgingAnalysisTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string input;
        private readonly string reports;

        public AgingAnalysisTests()
        {
            // As MainWindow's constructor sets it.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Directory.CreateDirectory(folder);
            input = Path.Combine(folder, "mem.bin");
            reports = Path.Combine(folder, "SNM_Y_mem");
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        // A file of the given chunks, with the settings that MainWindow.SetSNMControlData hands on.
        private SNM Analysis(int width, int height, params byte[][] chunks)
        {
            File.WriteAllBytes(input, chunks.SelectMany(chunk => chunk).ToArray());
            return new SNM
            {
                Path = input,
                Width = width,
                Height = height,
                MemorySize = width * height,
                WordSize = 8,
                Low_Range = 0.2,
                High_Range = 0.8,
                Ref_SNM = 0.3,
                Years = 7,
                HistogramGranularity = 10,
                BlockWidth = 8,
                BlockHeight = 8,
                BalancingRate = 2,
                BalancingMode = 0
            };
        }

        // A 2 x 2 byte memory over three chunks: byte 0 is always 0xFF, byte 1 twice, byte 2 once,
        // byte 3 never, so every bit has the duty cycles 1, 2/3, 1/3 and 0.
        private SNM ThreeChunkRun()
        {
            SNM snm = Analysis(2, 2,
                new byte[] { 0xFF, 0xFF, 0xFF, 0x00 },
                new byte[] { 0xFF, 0xFF, 0x00, 0x00 },
                new byte[] { 0xFF, 0x00, 0x00, 0x00 });
            snm.SNM_Computation();
            return snm;
        }

        private static float[][] DutyCyclesByBit()
        {
            return new[]
            {
                BoxPlotViewModel.DCData_bit0, BoxPlotViewModel.DCData_bit1, BoxPlotViewModel.DCData_bit2, BoxPlotViewModel.DCData_bit3,
                BoxPlotViewModel.DCData_bit4, BoxPlotViewModel.DCData_bit5, BoxPlotViewModel.DCData_bit6, BoxPlotViewModel.DCData_bit7
            };
        }

        [Fact]
        public void RunWritesSummaryAndReports()
        {
            ThreeChunkRun();

            string[] names = { "SNM_Summary.txt", "DC_bit0.csv", "DC_bit1.csv", "DC_bit2.csv", "DC_bit3.csv", "DC_bit4.csv",
                "DC_bit5.csv", "DC_bit6.csv", "DC_bit7.csv", "DC_total.csv", "SNM_Degradation_Histogram.csv" };
            Assert.All(names, name => Assert.True(File.Exists(Path.Combine(reports, name)), name));

            string summary = File.ReadAllText(Path.Combine(reports, "SNM_Summary.txt"));
            Assert.Contains("Done. Processed 3 chunks.", summary);
            Assert.Contains("mean: 0.50, STDV: 0.37", summary);
            Assert.Contains("[0.2 to 0.8] where the NBTI degradation is minimum: 50%", summary);

            string[] total = File.ReadAllLines(Path.Combine(reports, "DC_total.csv"));
            Assert.Equal(";Bit_0;Bit_1;Bit_2;Bit_3;Bit_4;Bit_5;Bit_6;Bit_7", total[0]);
            Assert.Equal("[0 - 0.1);1;1;1;1;1;1;1;1", total[1]);
            Assert.Equal("[0.1 - 0.2);0;0;0;0;0;0;0;0", total[2]);
            Assert.Equal("[0.3 - 0.4);1;1;1;1;1;1;1;1", total[4]);
            Assert.Equal("[0.9 - 1];1;1;1;1;1;1;1;1", total[10]);
        }

        [Fact]
        public void BoxplotHasABoxPerBitAndWritesItsData()
        {
            ThreeChunkRun();

            var boxes = (BoxPlotSeries)new BoxPlotViewModel().Model.Series.Single();

            Assert.Equal(8, boxes.Items.Count);
            for (int bit = 0; bit < 8; bit++)
            {
                Assert.Equal(bit, boxes.Items[bit].X);
                Assert.Equal(0.5, boxes.Items[bit].Median, 6);
                Assert.Equal(1.0 / 6, boxes.Items[bit].BoxBottom, 6);
                Assert.Equal(5.0 / 6, boxes.Items[bit].BoxTop, 6);
            }
            Assert.Contains("Median; 0.50", File.ReadAllText(Path.Combine(reports, "Boxplot_Data.csv")));
        }

        [Fact]
        public void DegradationHasSixBandsOfAllCellsLabelledWithTheirRisk()
        {
            ThreeChunkRun();

            var model = new HistogramSNMDegradationViewModel().Model;
            var columns = (ColumnSeries)model.Series.Single();
            var labels = model.Axes.OfType<CategoryAxis>().Single().Labels;

            Assert.Equal(6, columns.Items.Count);
            Assert.Equal(4 * 8, columns.Items.Sum(column => column.Value));
            Assert.Equal(new[] { "20.33%", "20.67%", "22.33%", "23.67%", "25.67%", "34.00%" }, labels);
        }

        // Two rows of one byte in one 8 x 2 block, three chunks each setting only bit 6 of byte 1.
        // Counts are given per cell, byte 0 bits 0 to 7, then byte 1 bits 0 to 7.
        [Theory]
        [InlineData(0, "0000000000000030")] // in place
        [InlineData(1, "0100000000000020")] // the second chunk at the mirrored cell
        [InlineData(2, "1000000000000011")] // each chunk rotated by its number, across rows
        [InlineData(3, "1111111111111121")] // the second chunk counts its cleared bits
        public void BalancingModeDecidesWhichCellCounts(int mode, string counts)
        {
            SNM snm = Analysis(1, 2, new byte[] { 0x00, 0x40 }, new byte[] { 0x00, 0x40 }, new byte[] { 0x00, 0x40 });
            snm.BlockHeight = 2;
            snm.BalancingMode = mode;
            snm.SNM_Computation();

            float[][] dutyCycles = DutyCyclesByBit();
            string actual = string.Concat(Enumerable.Range(0, 16).Select(cell => Math.Round(dutyCycles[cell % 8][cell / 8] * 3)));
            Assert.Equal(counts, actual);
        }

        // A 3 x 3 byte memory in 10 x 2 blocks: the tiles at the right (4 bit columns) and at the
        // bottom (1 row) are cut. Mirroring shows each set bit's tile.
        [Fact]
        public void EdgeTilesAreCutToTheMemory()
        {
            SNM snm = Analysis(3, 3, new byte[] { 0, 0, 0x04, 0, 0, 0, 0x80, 0, 0x08 });
            snm.BlockWidth = 10;
            snm.BlockHeight = 2;
            snm.BalancingMode = 1;
            snm.BalancingRate = 1;
            snm.SNM_Computation();

            float[][] dutyCycles = DutyCyclesByBit();
            Assert.Equal(1, dutyCycles[1][5]); // right tile: row 0, bit column 21 to row 1, column 22
            Assert.Equal(1, dutyCycles[6][7]); // bottom tile: row 2, column 0 to column 9
            Assert.Equal(1, dutyCycles[0][8]); // corner tile: row 2, column 20 to column 23
            Assert.Equal(3, dutyCycles.Sum(bit => bit.Sum()));
        }

        // Four chunks give bit 0 to bit 3 the duty cycles 1, 0.75, 0.5 and 0.25; the other bits stay 0.
        [Fact]
        public void DutyCyclesFallIntoBinsAndBands()
        {
            SNM snm = Analysis(1, 1, new byte[] { 0x0F }, new byte[] { 0x07 }, new byte[] { 0x03 }, new byte[] { 0x01 });
            snm.HistogramGranularity = 4;
            snm.SNM_Computation();

            // Bins are [0, 0.25), [0.25, 0.5), [0.5, 0.75) and [0.75, 1], 1 included.
            uint[][] bins =
            {
                HistogramViewModel.HistogramLumaDutycyclesBit0, HistogramViewModel.HistogramLumaDutycyclesBit1,
                HistogramViewModel.HistogramLumaDutycyclesBit2, HistogramViewModel.HistogramLumaDutycyclesBit3,
                HistogramViewModel.HistogramLumaDutycyclesBit4, HistogramViewModel.HistogramLumaDutycyclesBit7
            };
            Assert.Equal(new[] { 3, 3, 2, 1, 0, 0 }, bins.Select(bit => Array.IndexOf(bit, 1u)));

            // Bands from 0.5 outwards: 0.5 in the innermost, 0.75 and 0.25 in ((DC <= 0.3) || (DC >= 0.7)),
            // 0 and 1 in the outermost.
            Assert.Equal(new uint[] { 1, 0, 2, 0, 0, 5 }, HistogramSNMDegradationViewModel.OccurencesOfDegradation);
            Assert.Contains("Occurences of SNM degradation [7 years];1;0;2;0;0;5",
                File.ReadAllText(Path.Combine(reports, "SNM_Degradation_Histogram.csv")));
        }

        // A 6-byte file in a 4-byte memory: the second chunk holds two bytes, and the other two
        // cells hold nothing set in it.
        [Fact]
        public void ShortLastChunkCountsOnlyItsOwnBytes()
        {
            SNM snm = Analysis(2, 2, new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, new byte[] { 0x00, 0x00 });
            snm.SNM_Computation();

            Assert.All(DutyCyclesByBit(), bit => Assert.Equal(new[] { 0.5f, 0.5f, 0.5f, 0.5f }, bit));
        }

        [Fact]
        public void YearsPastTheAgingTablesFail()
        {
            SNM snm = Analysis(1, 1, new byte[] { 0x01 });
            snm.Years = 8;

            Assert.Throws<FileNotFoundException>(() => snm.SNM_Computation());
        }

        [Fact]
        public void MissingFileWritesNothing()
        {
            SNM snm = Analysis(1, 1, new byte[] { 0x01 });
            snm.Path = Path.Combine(folder, "missing.bin");
            snm.SNM_Computation();

            Assert.Empty(Directory.GetDirectories(folder));
        }
    }
}
