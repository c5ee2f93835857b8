/*
 * Shows one frame at a time from a Sequence loaded from a file, stepping forward, back, to either
 * end, or to a chosen frame. Each navigation call updates the 1-based frame counter, asks the
 * sequence to render the matching 0-based frame, and then converts its currentBitmap into the
 * displayed image source.
 */
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace TorriNia
{
    /// <summary>
    /// Interaction logic for PlayerWindow.xaml
    /// </summary>
    public partial class PlayerWindow : Window
    {
        private Sequence sequence;
        /// <summary>
        /// 1-based index of the frame on screen; subtract one before passing it to
        /// Sequence.Display.
        /// </summary>
        private int currentFrame;

        /// <summary>
        /// Only builds the XAML components; the five-argument constructor chains to it.
        /// </summary>
        private PlayerWindow() {
            InitializeComponent();
        }

        public PlayerWindow(string seqfilename, int width, int height, bool printMV, string algorithmName) : this() {
        }
        
        public PlayerWindow(string seqfilename, int width, int height)
        {
            InitializeComponent();
            
            sequence = new Sequence(seqfilename, width, height);
            
            // Sizes the panel to match the frame dimensions.
            dockpanel.Height = height;
            dockpanel.Width = width;

            currentFrame = 1;

            this.Title = Path.GetFileName(seqfilename);

            // Renders index 0 so the window opens showing the first frame.
            sequence.Display(currentFrame - 1);
            currentImage.Source = sequence.currentBitmap.ToImageSource();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Returns focus to the owning window when this player closes.
            Owner.Activate();
        }

        public bool DisplayNextFrame() {
            // At the last frame nothing changes and false is returned, so callers can detect the
            // end; with 10 frames and currentFrame 10, no frame is rendered.
            if (currentFrame == sequence.TotalFrames) {
                return false;
            }
            // Pre-increments before converting: from frame 3 it shows frame 4 by rendering index
            // 3.
            sequence.Display(++currentFrame - 1);
            currentImage.Source = sequence.currentBitmap.ToImageSource();
            return true;
        }

        public void DisplayPreviousFrame() {
            // Already at the first frame, so the call does nothing.
            if (currentFrame == 1) {
                return;
            }
            sequence.Display(--currentFrame - 1);
            currentImage.Source = sequence.currentBitmap.ToImageSource();
        }

        public void DisplayFirstFrame() {
            currentFrame = 1;
            sequence.Display(currentFrame - 1);
            currentImage.Source = sequence.currentBitmap.ToImageSource();
        }

        public void DisplayLastFrame() {
            currentFrame = TotalFrames;
            sequence.Display(TotalFrames - 1);
            currentImage.Source = sequence.currentBitmap.ToImageSource();
        }

        public void DisplayFrame(int frame) {
            // Ignores out-of-range requests and keeps the current frame unchanged.
            if (frame < 1 || frame > TotalFrames) {
                return;
            }

            currentFrame = frame;
            sequence.Display(currentFrame - 1);
            currentImage.Source = sequence.currentBitmap.ToImageSource();
        }

        public int TotalFrames {
            get {
                return sequence.TotalFrames;
            }
        }

        public int CurrentFrame {
            get {
                return currentFrame;
            }
        }
    }
}
