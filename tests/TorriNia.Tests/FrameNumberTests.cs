/*
 * Checks the rule behind the frame-number box: text counts only if it is non-empty and made of
 * digits, so an empty box, a letter or a minus sign is refused.
 */
using Xunit;

namespace TorriNia.Tests
{
    public class FrameNumberTests
    {
        // The frame box (MainWindow.currentFrameTextBox_TextChanged) takes digits only.
        [Theory]
        [InlineData("12", true)]
        [InlineData("", false)]
        [InlineData("1a", false)]
        [InlineData("-3", false)]
        public void FrameNumberBoxTakesDigitsOnly(string text, bool allowed)
        {
            Assert.Equal(allowed, OurRegularExpressions.IsFrameNumberAllowed(text));
        }
    }
}
