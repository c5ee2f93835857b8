/*
 * These tests write a raw clip of five frames into a fresh temporary folder, run a FrameExtraction
 * set up the way the UI sets it, and read back the files it writes beside the input. The expected
 * names join the input name, the mode word and the skip count. Each run gives a .yuv file of the
 * kept bytes and a .txt report that lists the kept frame numbers and their count. xUnit makes a
 * new instance for each test, so each test gets its own folder, and Dispose removes it with
 * everything written there.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace TorriNia.Tests
{
    public class FrameExtractionTests : IDisposable
    {
        // Five frames of 4 x 2 pixels: 8 luma bytes, then 4 chroma bytes, each frame's bytes distinct.
        private const int FrameSize = 12, LumaSize = 8;
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly string input;
        /// <summary>
        /// Byte i holds i, and all 60 bytes stay below 256, so any wrong offset shows up as a wrong
        /// value.
        /// </summary>
        private readonly byte[] frames = Enumerable.Range(0, 5 * FrameSize).Select(i => (byte)i).ToArray();

        public FrameExtractionTests()
        {
            Directory.CreateDirectory(folder);
            input = Path.Combine(folder, "clip.yuv");
            File.WriteAllBytes(input, frames);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        // Set up as MainWindow.FileSelected and the Extract Frames controls set it.
        private void Extract(string path, int mode, int skip)
        {
            var fe = new FrameExtraction();
            fe.Path = path;
            fe.Width = 4;
            fe.Height = 2;
            fe.Skip = skip;
            fe.Mode = mode;
            fe.TotalFrames = 5;
            fe.OpenFileForExtraction();
        }

        private byte[] Frame(int number, int length)
        {
            // Frame numbers start at 1: Frame(3, 8) skips 24 bytes and takes bytes 24 to 31.
            return frames.Skip((number - 1) * FrameSize).Take(length).ToArray();
        }

        [Fact]
        public void AllFramesWithLumaAndChroma()
        {
            Extract(input, 0, 1);

            Assert.Equal(frames, File.ReadAllBytes(Path.Combine(folder, "clip_all_Skip1.yuv")));
            string info = File.ReadAllText(Path.Combine(folder, "clip_all_Skip1.txt"));
            Assert.Contains("Frame(s):\t\t1, 2, 3, 4, 5", info);
            Assert.Contains("#Frames:\t\t5", info);
        }

        [Fact]
        public void EverySecondFrameLumaOnly()
        {
            Extract(input, 1, 2);

            var expected = Frame(1, LumaSize).Concat(Frame(3, LumaSize)).Concat(Frame(5, LumaSize));
            Assert.Equal(expected, File.ReadAllBytes(Path.Combine(folder, "clip_luma_Skip2.yuv")));
            string info = File.ReadAllText(Path.Combine(folder, "clip_luma_Skip2.txt"));
            Assert.Contains("Mode:\t\t\tLuma" + Environment.NewLine, info);
            Assert.Contains("Frame(s):\t\t1, 3, 5", info);
            Assert.Contains("#Frames:\t\t3", info);
        }

        [Fact]
        public void MissingInputWritesNothing()
        {
            Extract(Path.Combine(folder, "missing.yuv"), 0, 1);

            Assert.Equal(new[] { input }, Directory.GetFiles(folder));
        }
    }
}
