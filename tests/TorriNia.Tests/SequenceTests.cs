/*
 * These tests build small raw YUV files of 4 x 2 pixel frames and check how Sequence counts frames
 * from the file length and reads one frame's luma by its zero-based number. They also check a file
 * with no chroma once OnlyLuminance is set, a file another stream holds open, and the conversion
 * of one YUV triple into RGB. Each instance gets its own temporary file, which Dispose deletes.
 */
using System;
using System.IO;
using Xunit;

namespace TorriNia.Tests
{
    public class SequenceTests : IDisposable
    {
        // Frames of 4 x 2 pixels: 8 luma bytes, then 2 U and 2 V bytes in 4:2:0.
        private const int Width = 4, Height = 2, LumaSize = 8, FrameSize = 12;
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".yuv");

        public void Dispose()
        {
            File.Delete(file);
        }

        // Frame k's bytes all read k * 16 plus their place in the frame.
        private void WriteFrames(int frames, int frameSize)
        {
            var bytes = new byte[frames * frameSize];
            for (int i = 0; i < bytes.Length; i++)
            {
                // With frameSize 12, byte 13 is frame 1, place 1, and reads 17; three frames top
                // out at 43, well inside a byte.
                bytes[i] = (byte)(i / frameSize * 16 + i % frameSize);
            }
            File.WriteAllBytes(file, bytes);
        }

        private static byte[] Luma(int frame)
        {
            var luma = new byte[LumaSize];
            for (int i = 0; i < LumaSize; i++)
            {
                luma[i] = (byte)(frame * 16 + i);
            }
            return luma;
        }

        [Fact]
        public void ColourSequenceCountsFramesAndReadsEachFramesLuma()
        {
            WriteFrames(3, FrameSize);
            var sequence = new Sequence(file, Width, Height);

            Assert.Equal(3, sequence.TotalFrames);
            Assert.Equal(Luma(0), sequence.GetLumValues(0));
            Assert.Equal(Luma(2), sequence.GetLumValues(2));
        }

        [Fact]
        public void LumaOnlySequenceSetAfterConstructionCountsAndReadsWholeLumaFrames()
        {
            WriteFrames(3, LumaSize);
            var sequence = new Sequence(file, Width, Height);
            // This is set before TotalFrames is read: the 24-byte file gives 3 frames of 8 bytes,
            // where 12-byte colour frames would give only 2.
            sequence.OnlyLuminance = true;

            Assert.Equal(3, sequence.TotalFrames);
            Assert.Equal(Luma(1), sequence.GetLumValues(1));
            Assert.Equal(Luma(2), sequence.GetLumValues(2));
        }

        // Another program reading the file lets others read it, but not write it.
        [Fact]
        public void FileThatOnlyAllowsReadingStillLoads()
        {
            WriteFrames(3, FrameSize);
            // The load succeeds only if Sequence asks for read access alone and lets others read,
            // since this stream already refuses other writers.
            using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                var sequence = new Sequence(file, Width, Height);

                Assert.Equal(3, sequence.TotalFrames);
                Assert.Equal(Luma(1), sequence.GetLumValues(1));
            }
        }

        [Theory]
        [InlineData(16, 128, 128, 0, 0, 0)]     // black
        [InlineData(81, 90, 240, 254, 0, 0)]    // red
        [InlineData(128, 255, 0, 0, 184, 255)]  // red clamped to 0, blue to 255
        public void YuvToRgbUsesBt601(byte y, byte u, byte v, int r, int g, int b)
        {
            var rgb = Sequence.YuvToRgb(y, u, v);

            Assert.Equal(new[] { r, g, b }, new int[] { rgb.R, rgb.G, rgb.B });
        }
    }
}
