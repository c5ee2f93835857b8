/*
 * Opens raw YUV video, CSV overlays, images or any other file in a ribbon window, plays YUV frames
 * back with optional block grids, and runs an SNM analysis whose results are shown through OxyPlot
 * view models. FileSelected picks a branch by extension, sizes the memory fields, configures the
 * frame-extraction and SNM helpers, and for YUV calls ShowFile to rebuild the Sequence and its
 * grids. Navigation handlers and the DispatcherTimer only set CurrentFrame and write it into
 * currentFrameTextBox, whose TextChanged handler clamps the number and calls DisplayFrameAt to
 * draw. Switching ribbon tabs rebuilds PlotGrid, either as a zoombox holding the image canvas or
 * as a Plot bound to the data context's Model. StartSNM_Click copies the memory size, word size
 * and dimensions held in this window's properties into the SNM object just before computing.
 */
using Microsoft.Win32;
using OxyPlot;
using OxyPlot.Wpf;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Globalization;
using System.Threading;
using Xceed.Wpf.Toolkit;
using System.Xml.Serialization;
using System.Linq;

namespace TorriNia
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Fluent.RibbonWindow
    {
        /// <summary>
        /// Set by FileSelected when the YUV file length does not split into a whole number of 4:2:0
        /// frames at the chosen size.
        /// </summary>
        private static bool isLumaBySize = false;

        /// <summary>
        /// Static, so the luma-by-size flag can be read without a reference to the window instance.
        /// </summary>
        public static bool IsLumaBySize
        {
            get { return isLumaBySize; }
            set { isLumaBySize = value; }
        }

        /// <summary>
        /// Relative name, so the settings file is resolved against the process's working directory
        /// at the moment it is read or written.
        /// </summary>
        private const string settingsName = "Settings.dat";

        // Create 64 kB of memory by default.
        private const int sram_64_kB = 65536;

        // Specify width of 1024 byte for general files without specification.
        private const int generalFileDefaultWidth = 1024;

        // Some auxiliary stuff:
        // The index of the frame that is currently displayed.
        private int currentFrame;

        /// <summary>
        /// 1-based frame index; Sequence.Display and Sequence.Process receive CurrentFrame - 1. The
        /// private setter keeps every change inside this window.
        /// </summary>
        public int CurrentFrame
        {
            get { return currentFrame; }
            private set { currentFrame = value; }
        }

        // The total number of frames of the current sequence.
        public int TotalFrames
        {
            // Reads through to whichever Sequence is current, so the count changes as soon as
            // ShowFile replaces the sequence.
            get { return sequence.TotalFrames; }
        }

        // The macro block grids with block sizes of 16, 32 and 64 pixels.
        private Macroblock_Grid mbGrid16x16;
        /// <summary>
        /// The three block grids are created together in ShowFile with the frame size and stay null
        /// until the first YUV file is opened; ribbon_SelectedTabChanged tests only mbGrid16x16
        /// before adding all three.
        /// </summary>
        private Macroblock_Grid mbGrid32x32;
        private Macroblock_Grid mbGrid64x64;
        // The macro block gird for memory accesses.
        private Macroblock_Grid memAccGrid;
        // The macro block gird for defect maps.
        private Macroblock_Grid defMapGrid;

        // The Height & Width of the Images being Processed
        private static int imageWidth;
        /// <summary>
        /// Set from the frame-size dialog and also used to size the CSV memory-access and
        /// defect-map grids, so those overlays take the size of the last YUV opened, or 0 if none
        /// was.
        /// </summary>
        private static int imageHeight;

        // The Height & Width of the memory currently analysed
        private static int currentWidth;
        /// <summary>
        /// Filled in StartSNM_Click just before SetSNMControlData copies them into the SNM object
        /// as its width and height.
        /// </summary>
        private static int currentHeight;

        // Source path of bitstream and decoder
        private static string decoderPath;
        
        // Adjustable EncoderParameters
        private static string encoderParameters;

        // is loop on / off
        private bool loop;

        // The sequence whose frames are displayed.
        Sequence sequence = new Sequence("", 1, 1);

        //The FrameExtraction Class
        FrameExtraction fe = new FrameExtraction();

        //The SNM Class
        SNM snm = new SNM();

        //The Zoombox object is used for automatic zooming and or panning of the image.
        Xceed.Wpf.Toolkit.Zoombox.Zoombox zoombox = new Xceed.Wpf.Toolkit.Zoombox.Zoombox();

        // Canvas for Grids in Zoobmox.
        Canvas imageCanvas = new Canvas();

        // Image which has to be put into Canvas for Grids.
        Image currentImage = new Image();

        // XAML Container for printable plot
        Plot printPlot = new Plot();

        // Timer for playback animation.
        DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Milliseconds between timer ticks, derived by update_framerate.
        /// </summary>
        private int timePerFrame;
        /// <summary>
        /// Each tick advances exactly one frame; ShowNextFrame stops the timer itself at the last
        /// frame when looping is off.
        /// </summary>
        private void DispatcherTimerTick(object sender, EventArgs e)
        {
            ShowNextFrame();
        }

        /// <summary>
        /// Integer division: 30 fps gives 1000 / 30 = 33 ms, so playback runs slightly faster,
        /// about 30.3 fps. A framerate of 0 throws DivideByZeroException, and any value above 1000
        /// yields a 0 ms interval.
        /// </summary>
        private void update_framerate(int framerate)
        {
            timePerFrame = 1000 / framerate;
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, timePerFrame);
        }

        /// <summary>
        /// Constructor of the UI. Initializes timer and its execution parameters.
        /// </summary>
        public MainWindow()
        {

            // Defines default language encoding.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            // Forcing en-US on the UI thread and overriding the default Language metadata of
            // FrameworkElement makes bindings and conversions use '.' as decimal separator; the
            // metadata override can be applied only once per type in a process.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            System.Windows.FrameworkElement.LanguageProperty.OverrideMetadata(typeof(System.Windows.FrameworkElement), new System.Windows.FrameworkPropertyMetadata(
            System.Windows.Markup.XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag)));

            // Initialize MainWindow.cs
            InitializeComponent();

            //Initialize Wordsize to standard
            WordSize = 8;
            
             //Binding ComboBox to Variable
             Binding filterComboBoxBinding = new Binding();
             // The balancing-mode combo box lists the static array in order, so its SelectedIndex
             // maps to snm.BalancingMode as 0 Standard, 1 Circular Swap, 2 Circular Shift, 3
             // Inversion.
             filterComboBoxBinding.Source = comboBoxBalancingModeSource;
             comboBoxBalancingMode.SetBinding(ItemsControl.ItemsSourceProperty, filterComboBoxBinding);

             //Binding ComboBox to Variable
             Binding filterComboBoxBinding2 = new Binding();
             filterComboBoxBinding2.Source = comboBoxMemoryWordSize;
             // The word-size items are boxed ints from 8 to 512;
             // MemoryWordSizeComboBox_SelectionChanged unboxes SelectedItem back to int.
             MemoryWordSizeComboBox.SetBinding(ItemsControl.ItemsSourceProperty, filterComboBoxBinding2);

            // Initializes controls dependend on the interface design when the application is launched by the user.
            InitializeControlsOnStartUp();

            // Disables playback controls on application launch.
            DisablePlaybackControls();

            // Loads settings.dat in currentor previously used directory.
            LoadSettings();

            // Initialize the timer for the animation
            dispatcherTimer = new DispatcherTimer(DispatcherPriority.Normal);
            // The tick handler is attached once here; Play and Pause only start and stop the
            // timer.
            dispatcherTimer.Tick += new EventHandler(DispatcherTimerTick);
            timePerFrame = 100;             // initial playback speed: 100 ms per frame
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, timePerFrame);

            // Replaces the 100 ms interval set just above, so the effective default is 33 ms per
            // frame.
            update_framerate(30);
        }

        /// <summary>
        /// Rewinds the sequence to the first frame.
        /// </summary>
        private void RewindButton_Click(object sender, RoutedEventArgs e)
        {
            // Set start as the currentlyselected frame.
            CurrentFrame = 1;
            // Writing the text box is what redraws: currentFrameTextBox_TextChanged parses the
            // text and calls DisplayFrameAt, but only when the text actually changes.
            currentFrameTextBox.Text = CurrentFrame.ToString();
        }
        /// <summary>
        /// Plays the previous frame.
        /// </summary>
        private void PreviousButton_Click(object sender, RoutedEventArgs e)
        {
            // At the first frame, Previous wraps to the last frame only with looping on; with 10
            // frames and loop on, 1 becomes 10, with loop off it stays 1.
            if (CurrentFrame == 1)
            {
                if (loop)
                {
                    CurrentFrame = TotalFrames;
                }
                // Stay on start if not looping.
                else
                {
                    CurrentFrame = 1;
                }
            }
            else
            {
                // Show previous frame.
                CurrentFrame -= 1;
            }
            // Pushes the new index through the text box handler, which draws that frame.
            currentFrameTextBox.Text = CurrentFrame.ToString();
        }


        /// <summary>
        /// Displays the next frame and increases the currently selected frame position.
        /// </summary>
        private void ShowNextFrame()
        {
            // Shared by the Next button and the timer. At the last frame, looping jumps to 1;
            // otherwise the position stays and the timer stops, so pressing Play on the last frame
            // stops again at the first tick until the user rewinds.
            if (CurrentFrame == TotalFrames)
            {
                if (loop)
                {
                    // Reset position if on end
                    CurrentFrame = 1;
                }
                else
                {
                    // Stop playing if at the end of the sequence.
                    CurrentFrame = TotalFrames;
                    dispatcherTimer.Stop();
                }
            }
            else
            {
                // Show next frame..
                CurrentFrame += 1;
            }
            currentFrameTextBox.Text = CurrentFrame.ToString();
        }

        /// <summary>
        /// Takes the same path as a timer tick, so Next at the last frame without looping also
        /// stops a running playback.
        /// </summary>
        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            ShowNextFrame();
        }

        private void ForwardButton_Click(object sender, RoutedEventArgs e)
        {
            // Set end as the currently selected frame.
            CurrentFrame = TotalFrames;
            // Going through the text box redraws the last frame unless it is already shown.
            currentFrameTextBox.Text = CurrentFrame.ToString();
        }

        /// <summary>
        /// Begins the process of playing back a sequence.
        /// </summary>
        private void PlayButton_Click(object sender, RoutedEventArgs e)
        {
            // Starts without checking the position; DispatcherTimerTick then advances one frame
            // per interval.
            dispatcherTimer.Start();
        }

        /// <summary>
        /// Halts the process of playing back a sequence.
        /// </summary>
        private void PauseButton_Click(object sender, RoutedEventArgs e)
        {
            dispatcherTimer.Stop();
        }

        /// <summary>
        /// Draws the sequence corresponding to the specified frame.
        /// </summary>
        /// <param name="position">The index of the frame that shall be displayed.</param>
        public void DisplayFrameAt(int position)
        {
            // position is 1-based; Sequence.Display gets the 0-based index, and its currentBitmap
            // is converted into the Image that sits first on the canvas.
            Console.WriteLine("Current position: " + position);
            // Show the given frame.
            sequence.Display(position - 1);
            // Show it on the display.
            currentImage.Source = sequence.currentBitmap.ToImageSource();
        }

        /// <summary>
        /// Executes whenever contents of textbox containing user input for checking against user input rules created in class OurRegularExpressions change.
        /// </summary>
        private void currentFrameTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Valid input is clamped to 1..TotalFrames. Writing a clamped value back fires this
            // handler again: typing 15 with 10 frames sets the text to "10", the nested call draws
            // frame 10, and the outer call then draws it once more. Rejected input is replaced by
            // the current index, which re-enters the handler the same way.
            Console.WriteLine("Text of box has changed!");

            if (OurRegularExpressions.IsFrameNumberAllowed(currentFrameTextBox.Text)){
                Console.WriteLine("Input is allowed!");
                int number = Convert.ToInt32(currentFrameTextBox.Text);
                if (number > TotalFrames)
                {
                    CurrentFrame = TotalFrames;
                    currentFrameTextBox.Text = CurrentFrame.ToString();
                }
                else if(number < 1)
                {
                    CurrentFrame = 1;
                    currentFrameTextBox.Text = CurrentFrame.ToString();
                }
                else
                {
                    CurrentFrame = number;
                }
                
                DisplayFrameAt(CurrentFrame);
            }
            else{
                Console.WriteLine("Input is NOT allowed!");
                currentFrameTextBox.Text = CurrentFrame.ToString();
            }
        }

        /// <summary>
        /// Static, shared with other classes that need the frame size of the loaded sequence.
        /// </summary>
        public static int ImageWidth
        {
            get { return imageWidth; }
            set { imageWidth = value; }
        }

        public static int ImageHeight
        {
            get { return imageHeight; }
            set { imageHeight = value; }
        }

        /// <summary>
        /// Replaces the sequence and its grids for a newly opened YUV file and resets the view to
        /// frame 1. The canvas is resized to the frame so the grids and image share one coordinate
        /// space.
        /// </summary>
        private void ShowFile(string seqfilename, int width, int height)
        {
            // The previous sequence is disposed before the field is reassigned, releasing it while
            // the reference is still held.
            sequence.Dispose();
            sequence = new Sequence(seqfilename, width, height);
            imageCanvas.Height = height;
            imageCanvas.Width = width;
            
            CurrentFrame = 1;

            RibbonWindow.Title = Path.GetFileName(seqfilename) + " - HEVC Analyzer";
            currentFrameTextBox.Text = CurrentFrame.ToString();

            // Keeps the old grids so they can still be removed from the canvas after the fields
            // point at the new ones.
            Macroblock_Grid oldGrid16x16 = mbGrid16x16, oldGrid32x32 = mbGrid32x32, oldGrid64x64 = mbGrid64x64;
            mbGrid16x16 = new Macroblock_Grid(width, height);
            mbGrid32x32 = new Macroblock_Grid(width, height);
            mbGrid64x64 = new Macroblock_Grid(width, height);

            // The grids are always added and removed as a set, so the 16x16 one stands for all
            // three. If the old set is not on the canvas, for example after another tab cleared
            // it, the new grids are added without being drawn even when their boxes are checked.
            if (imageCanvas.Children.Contains(oldGrid16x16))
            {
                oldGrid16x16.Remove_MacroBlock_Grid();
                imageCanvas.Children.Remove(oldGrid16x16);
                imageCanvas.Children.Remove(oldGrid32x32);
                imageCanvas.Children.Remove(oldGrid64x64);

                // The 16x16 grid is drawn inline while 32x32 and 64x64 reuse their click handlers
                // with null event args; those handlers read only the checkbox and the field, which
                // already holds the new grid.
                if ((bool)drawGrid16x16.IsChecked)
                {
                    mbGrid16x16.Draw_MacroBlock_Grid_16x16();
                }
                else
                {
                    mbGrid16x16.Remove_MacroBlock_Grid();
                }
                drawGrid32x32_Click(drawGrid32x32, null);
                drawGrid64x64_Click(drawGrid64x64, null);
            }
            // Later canvas children render above earlier ones, so the 64x64 grid sits on top of
            // 32x32, which sits on top of 16x16.
            imageCanvas.Children.Add(mbGrid16x16);
            imageCanvas.Children.Add(mbGrid32x32);
            imageCanvas.Children.Add(mbGrid64x64);

        }

    private void ExitApplication(object sender, RoutedEventArgs e)
    {
      // Ends the application; RibbonWindow_Closing still saves the settings as the window closes.
      Application.Current.Shutdown();
    }

    private void AboutInfo(object sender, RoutedEventArgs e)
    {
          AboutWindow aboutWindow = new AboutWindow();
          // Owned by this window; ShowDialog blocks until the about box is closed.
          aboutWindow.Owner = this;
          aboutWindow.ShowDialog();
      }

    /// <summary>
    /// Initializes Tabs, ComboBoxes and Buttons on start-up of the application
    /// </summary>
    private void InitializeControlsOnStartUp()
    {
        // The components are checked and enabled here, but the constructor calls
        // DisablePlaybackControls next, so at launch they end up checked yet disabled.
        YComponent.IsChecked = true;
        UComponent.IsChecked = true;
        VComponent.IsChecked = true;

        YComponent.IsEnabled = true;
        UComponent.IsEnabled = true;
        VComponent.IsEnabled = true;

        InitializePlotsOnStartUp();
    }

    private void InitializePlotsOnStartUp()
    {
        // The heatmap radio starts unchecked; its handler builds a view model only once
        // PlotGrid.DataContext is non-null.
        HeatmapRadioButton.IsChecked = false;
    }

    /// <summary>
    /// Initializes Tabs, ComboBoxes and Buttons after opening a yuv-File from the file dialog
    /// </summary>
    private void InitializeControlsOnFileOpen()
    {
        // Called from both the YUV and the general-file branches of FileSelected; playback
        // controls are enabled separately, and only for YUV.
        InitializeMemoryControlsOnFileOpen();
        InitializeSNMControlsOnFileOpen();
    }

    /// <summary>
    /// Used at launch and whenever a non-YUV file is opened; InitializePlaybackControlsOnFileOpen
    /// enables exactly the same set of controls.
    /// </summary>
    private void DisablePlaybackControls()
    {
        YComponent.IsEnabled = false;
        UComponent.IsEnabled = false;
        VComponent.IsEnabled = false;

        RewindButton.IsEnabled = false;
        PreviousButton.IsEnabled = false;
        PlayButton.IsEnabled = false;
        PauseButton.IsEnabled = false;
        NextButton.IsEnabled = false;
        ForwardButton.IsEnabled = false;
        activateLoop.IsEnabled = false;

        drawGrid16x16.IsEnabled = false;
        drawGrid32x32.IsEnabled = false;
        drawGrid64x64.IsEnabled = false;

        currentFrameTextBox.IsEnabled = false;
        ExtractMode.IsEnabled = false;
        integerUpDown_skip.IsEnabled = false;
        StartExtraction.IsEnabled = false;
    }

    private void InitializePlaybackControlsOnFileOpen()
    {
        YComponent.IsEnabled = true;
        UComponent.IsEnabled = true;
        VComponent.IsEnabled = true;

        RewindButton.IsEnabled = true;
        PreviousButton.IsEnabled = true;
        PlayButton.IsEnabled = true;
        PauseButton.IsEnabled = true;
        NextButton.IsEnabled = true;
        ForwardButton.IsEnabled = true;
        activateLoop.IsEnabled = true;

        drawGrid16x16.IsEnabled = true;
        drawGrid32x32.IsEnabled = true;
        drawGrid64x64.IsEnabled = true;

        currentFrameTextBox.IsEnabled = true;
        ExtractMode.IsEnabled = true;
        integerUpDown_skip.IsEnabled = true;
        StartExtraction.IsEnabled = true;
    }

    /// <summary>
    /// Frame mode is selected, and the fixed-size box shows DefaultMemorySize as read-only and not
    /// hit-testable. The individual spinner is seeded with IndividualMemorySize but disabled until
    /// its radio button is clicked; if the value changes,
    /// MemoryIndividualSizeIntegerUpDown_ValueChanged runs and may round it up to even.
    /// </summary>
    private void InitializeMemoryControlsOnFileOpen()
    {
        MemoryFrameRadioButton.IsChecked = true;
        MemoryFrameRadioButton.IsEnabled = true;
        MemoryIndividualRadioButton.IsChecked = false;
        MemoryIndividualRadioButton.IsEnabled = true;
        MemoryFixedSizeTextBox.Text = DefaultMemorySize.ToString();
        MemoryFixedSizeTextBox.TextAlignment = TextAlignment.Right;
        MemoryFixedSizeTextBox.IsEnabled = true;
        MemoryFixedSizeTextBox.IsReadOnly = true;
        MemoryFixedSizeTextBox.IsHitTestVisible = false;
        MemoryIndividualSizeIntegerUpDown.Value = IndividualMemorySize;
        MemoryIndividualSizeIntegerUpDown.IsEnabled = false;
        MemoryWordSizeLabel.IsEnabled = true;
        MemoryWordSizeComboBox.IsEnabled = true;
    }

    private void InitializeSNMControlsOnFileOpen()
    {
        // SNM becomes available for any opened file, YUV or general.
        StartSNM.IsEnabled = true;
    }

    /// <summary>
    /// Checks the YUV components for color mode.
    /// </summary>
    private void EnableYUVControls()
    {
        // Checkbox states and sequence flags are set together so they match, then the current
        // frame is reprocessed with all three components.
        YComponent.IsChecked = true;
        UComponent.IsChecked = true;
        VComponent.IsChecked = true;
        sequence.ShowY = true;
        sequence.ShowU = true;
        sequence.ShowV = true;

        YComponent.IsEnabled = true;
        UComponent.IsEnabled = true;
        VComponent.IsEnabled = true;

        sequence.Process(CurrentFrame - 1);
        currentImage.Source = sequence.currentBitmap.ToImageSource();
    }

    /// <summary>
    /// Checks the YUV components for greyscale mode.
    /// </summary>
    private void EnableYControls()
    {
        // U and V are unchecked but left enabled, so the user can add chroma back on a luma-only
        // view.
        YComponent.IsChecked = true;
        UComponent.IsChecked = false;
        VComponent.IsChecked = false;
        sequence.ShowY = true;
        sequence.ShowU = false;
        sequence.ShowV = false;

        YComponent.IsEnabled = true;
        UComponent.IsEnabled = true;
        VComponent.IsEnabled = true;

        sequence.Process(CurrentFrame - 1);
        currentImage.Source = sequence.currentBitmap.ToImageSource();
    }

    /// <summary>
    /// Called when the user wants to open a file.
    /// </summary>
    private void OpenFile_Click(object sender, RoutedEventArgs e)
    {
      OpenFileDialog dialog = new OpenFileDialog();
      dialog.DefaultExt = ".yuv";
      dialog.Title = "Open File";
      // The filter order sets the dialog's types; choosing All Files can lead to the general-file
      // branch of FileSelected.
      dialog.Filter = "YUV Video Files (*.yuv)|*.yuv|Comma-Delimited Files (*.csv)|*.csv|Image Files (*.bmp,*.png,*.jpg)|*.bmp;*.png;*.jpg|All Files (*.*)|*.*";

      // ShowDialog returns bool?; only an explicit true opens the file.
      if (dialog.ShowDialog() == true)
      {
        string filename = dialog.FileName;
        // Perform required operation on FileName
        FileSelected(filename);
      }
    }

        // Invoked via the open button or applicable drag and drop operations.
        // Opens the file according to its extension.
        private void FileSelected(string filename)
        {

            // FileInfo.Length throws FileNotFoundException for a path that no longer exists.
            // Extensions are compared case-sensitively, so a file ending in ".YUV" falls through
            // to the general-file branch.
            FileInfo fi = new FileInfo(filename);
            string Extension = fi.Extension;

            if (fi.Length > 0)
            {
                if (Extension.Equals(".yuv"))
                {
                    // pop-up window for specifying the width & height of the image being processed
                    FrameSizeWindow frameSizeWindow = new FrameSizeWindow(filename);
                    frameSizeWindow.Owner = this;
                    bool? dialogResult = frameSizeWindow.ShowDialog();
                    // Cancelling the frame-size dialog returns before any state is changed.
                    if (dialogResult != true)
                    {
                        return;
                    }

                    // Default memory is one luma plane of the frame, width times height bytes; for
                    // 352x288 that is 101376.
                    DefaultMemoryWidth = frameSizeWindow.SeqWidth;
                    DefaultMemoryHeight = frameSizeWindow.SeqHeight;

                    DefaultMemorySize = DefaultMemoryWidth * DefaultMemoryHeight;
                    // The individual size is reset to the same value, so each new YUV file
                    // discards a previously chosen individual size.
                    IndividualMemorySize = DefaultMemoryWidth * DefaultMemoryHeight;

                    // error bound
                    double errorBound = 0.01;

                    // check if file is a luma file
                    double numberOfFrames = fi.Length / (DefaultMemoryWidth * DefaultMemoryHeight * 3.0 / 2.0);

                    // numberOfFrames is file length over the size of one 8-bit 4:2:0 frame,
                    // width*height*1.5. At 352x288 a frame is 152064 bytes, so 45619200 bytes
                    // gives exactly 300.0 and is treated as colour; 301 luma-only frames, 30514176
                    // bytes, give 200.67, whose fraction exceeds 0.01, so it is flagged luma-only.
                    if (numberOfFrames % 1 < errorBound)
                    {
                        isLumaBySize = false;
                    }
                    else
                    {
                        isLumaBySize = true;
                    }

                    // The extraction helper gets path, size, skip and mode now; its TotalFrames is
                    // set only after ShowFile has built the new sequence.
                    fe.Path = filename;
                    fe.Width = DefaultMemoryWidth;
                    fe.Height = DefaultMemoryHeight;
                    fe.Skip = Convert.ToInt32(integerUpDown_skip.Value);

                    if ((bool)ExtractMode.IsChecked)
                    {
                        fe.Mode = 1;
                    }
                    else
                    {
                        fe.Mode = 0;
                    }

                    snm.Path = filename;

                    // Resets the memory controls, which reads DefaultMemorySize and
                    // IndividualMemorySize, so the sizes must be set above first.
                    InitializeControlsOnFileOpen();

                    // Set before ShowFile, and kept for later CSV overlays.
                    ImageWidth = frameSizeWindow.SeqWidth;
                    ImageHeight = frameSizeWindow.SeqHeight;

                    WidthTextBox.Text = Convert.ToString(DefaultMemoryWidth);
                    HeightTextBox.Text = Convert.ToString(DefaultMemoryHeight);


                    // dialogResult can only be true here because every other result returned
                    // above, so this block always runs.
                    if ((bool)dialogResult)
                    {
                        // Call show file procedure
                        ShowFile(filename, ImageWidth, ImageHeight);
                        // Centering and fitting come after ShowFile has resized the canvas to the
                        // new frame.
                        zoombox.CenterContent();
                        zoombox.FitToBounds();
                        ribbon.SelectedTabIndex = 0;

                        // Set after ShowFile, because ShowFile replaces the sequence object; set
                        // earlier, the flag would land on the disposed one.
                        sequence.OnlyLuminance = frameSizeWindow.IsLuma || isLumaBySize;
                        // Both the extraction helper and the skip spinner's maximum need the new
                        // sequence's frame count.
                        fe.TotalFrames = TotalFrames;
                        integerUpDown_skip.Maximum = TotalFrames;

                        // Check if selected UI element should be enabled and enables slection of color components.
                        if (frameSizeWindow.IsLuma || isLumaBySize)
                        {
                            // Redraws the current frame with component flags matching the luma
                            // decision.
                            EnableYControls();
                        }
                        else
                        {
                            EnableYUVControls();
                        }
                        RibbonWindow.Title = Path.GetFileName(filename) + " - HEVC Analyzer";
                        // Playback controls are enabled only on this successful YUV path.
                        InitializePlaybackControlsOnFileOpen();
                    }
                }
                else if (Extension.Equals(".csv"))
                {
                    // A CSV becomes a memory-access overlay: any previous overlay is removed, a
                    // new grid sized to ImageWidth x ImageHeight reads the file, and it is added
                    // on top of the canvas.
                    DisablePlaybackControls();
                    if (memAccGrid != null)
                    {
                        imageCanvas.Children.Remove(memAccGrid);
                    }
                    memAccGrid = new Macroblock_Grid(ImageWidth, ImageHeight);
                    memAccGrid.Draw_Memory_Accesses(filename);
                    imageCanvas.Children.Add(memAccGrid);
                    // Open stats, e.g. memory stats
                }
                else if (Extension.Equals(".bmp") || Extension.Equals(".png") || Extension.Equals(".jpg"))
                {
                    // The BitmapImage supplies the picture, while a separate BitmapFrame created
                    // with DelayCreation reads its pixel dimensions, which are independent of the
                    // file's DPI; the canvas is sized to those pixels.
                    DisablePlaybackControls();
                    // Open bmp, e.g. defect map
                    BitmapImage bitmapImage = new BitmapImage();

                    bitmapImage.BeginInit();
                    bitmapImage.UriSource = new Uri(filename);
                    bitmapImage.EndInit();

                    BitmapFrame decoder = BitmapFrame.Create(new Uri(filename), BitmapCreateOptions.DelayCreation, BitmapCacheOption.None);

                    int width = decoder.PixelWidth;
                    Console.WriteLine(width);
                    int height = decoder.PixelHeight;

                    // set bitmap size
                    imageCanvas.Width = width;
                    imageCanvas.Height = height;

                    RibbonWindow.Title = Path.GetFileName(filename) + " - HEVC Analyzer";
                    // Replaces only the shown picture; the sequence and grids stay in place.
                    currentImage.Source = bitmapImage;
                    ribbon.SelectedTabIndex = 0;
                    zoombox.CenterContent();
                    zoombox.FitToBounds();
                }
                else
                {
                    // Any other extension is analysed only as raw memory for SNM: 1024 x 64 =
                    // 65536 bytes, matching sram_64_kB, and the ribbon moves to its second tab.
                    DisablePlaybackControls();
                    // General file, open for SNM stats only.
                    Console.WriteLine("Filetype: General");

                    snm.Path = filename;

                    DefaultMemoryWidth = generalFileDefaultWidth;
                    DefaultMemoryHeight = 64;
                    DefaultMemorySize = sram_64_kB;
                    IndividualMemorySize = sram_64_kB;

                    InitializeControlsOnFileOpen();

                    //Change title of the program window
                    RibbonWindow.Title = Path.GetFileName(filename) + " - HEVC Analyzer";
                    ribbon.SelectedTabIndex = 1;
                }
            }
            else
            {
                // if file is empty display a visible error to the user
                string errorMessage = "The file you are trying to open is empty. Please try another file!";
                string errorHeader = "File is empty!";
                // An empty file only produces this warning; no state changes.
                Xceed.Wpf.Toolkit.MessageBox.Show(errorMessage, errorHeader, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Opens a file for a defect map and branches on the case-sensitive extension. A YUV file
        /// only updates ImageWidth and ImageHeight from the frame-size dialog; a CSV builds
        /// defMapGrid at the current image size and lets it read the file; a BMP sets the title and
        /// selects the first tab.
        /// </summary>
        private void OpenDefMap_Click(object sender, RoutedEventArgs e)
        {

            OpenFileDialog dialog = new OpenFileDialog();
            dialog.DefaultExt = ".yuv";
            dialog.Title = "Open File";
            dialog.Filter = "Comma-Delimited Files (*.csv)|*.csv|All Files (*.*)|*.*";

            if (dialog.ShowDialog() == true)
            {
                string filename = dialog.FileName;
                // Perform required operation on FileName

                Console.WriteLine(filename);

                FileInfo fi = new FileInfo(filename);
                string Extension = fi.Extension;
                Console.WriteLine(Extension);

                if (Extension.Equals(".yuv"))
                {
                    Console.WriteLine("yuv file");
                    FrameSizeWindow frameSizeWindow = new FrameSizeWindow(filename);
                    bool? dialogResult = frameSizeWindow.ShowDialog();
                    int width = frameSizeWindow.SeqWidth;
                    int height = frameSizeWindow.SeqHeight;

                    ImageWidth = frameSizeWindow.SeqWidth;
                    ImageHeight = frameSizeWindow.SeqHeight;


                    if ((bool)dialogResult)
                    {
                        ribbon.SelectedTabIndex = 0;
                    }
                }
                else if (Extension.Equals(".csv"))
                {
                    Console.WriteLine("csv file");
                    // Draw_Defect_Map reads the chosen CSV into a grid sized to the last YUV
                    // frame.
                    defMapGrid = new Macroblock_Grid(ImageWidth, ImageHeight);
                    defMapGrid.Draw_Defect_Map(filename);
                }
                else if (Extension.Equals(".bmp"))
                {
                    Console.WriteLine("bmp file");
                    BitmapImage bitmapImage = new BitmapImage();

                    bitmapImage.BeginInit();
                    bitmapImage.UriSource = new Uri(filename);
                    bitmapImage.EndInit();

                    BitmapFrame decoder = BitmapFrame.Create(new Uri(filename), BitmapCreateOptions.DelayCreation, BitmapCacheOption.None);

                    int width = decoder.PixelWidth;
                    int height = decoder.PixelHeight;

                    RibbonWindow.Title = Path.GetFileName(filename) + " - HEVC Analyzer";
                    ribbon.SelectedTabIndex = 0;
                }
                else
                {
                    Console.WriteLine("unknown file");
                }
            }
        }


        /// <summary>
        ///  Save image to user specified directory.
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Save current the transform used on form the element
            Transform transform = imageCanvas.LayoutTransform;
            // The canvas is rendered at its untransformed size: the LayoutTransform is removed,
            // the canvas is measured and arranged, rendered at 96 dpi, and the transform is
            // restored both after writing and in the catch block.
            try
            {
                //File save options.
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = "JPeg Image(*.JPG)|*.jpg|Bitmap Image(*.BMP)|*.bmp|Png Image(*.PNG)|*.png|Gif Image(*.GIF)|*.gif";

                // Cancelling the dialog skips everything, so the transform is never touched.
                if (dialog.ShowDialog().Value)
                {
                    // Remove the transform to get accurate rendering
                    imageCanvas.LayoutTransform = null;
                    // Get the size of item to be printed
                    Size size = new Size(imageCanvas.ActualWidth, imageCanvas.ActualHeight);
                    // Update layout
                    imageCanvas.Measure(size);
                    // Re-measuring and arranging after removing the transform lets the rendered
                    // bitmap match the untransformed layout rather than the zoomed one.
                    imageCanvas.Arrange(new Rect(size));

                    // Create a render bitmap and push the Image to it
                    RenderTargetBitmap renderBitmap =
                    new RenderTargetBitmap((int)size.Width,
                        (int)size.Height, 96d, 96d, PixelFormats.Default);
                    renderBitmap.Render(imageCanvas);

                    // Create a file stream for saving image
                    BitmapEncoder encoder = new BmpBitmapEncoder();
                    // A file name without a dot makes LastIndexOf return -1 and Substring throw;
                    // the catch then restores the transform and shows the message.
                    string extension = dialog.FileName.Substring(dialog.FileName.LastIndexOf('.'));

                    // Matching is case-insensitive through ToLower; any extension outside the four
                    // cases keeps the BMP encoder created above.
                    switch (extension.ToLower())
                    {
                        case ".jpg":
                            encoder = new JpegBitmapEncoder();
                            break;
                        case ".bmp":
                            encoder = new BmpBitmapEncoder();
                            break;

                        case ".gif":
                            encoder = new GifBitmapEncoder();
                            break;

                        case ".png":
                            encoder = new PngBitmapEncoder();
                            break;
                    }

                    encoder.Frames.Add(BitmapFrame.Create(renderBitmap));

                    //Writing image data to file
                    using (Stream stream =
                    File.Open(dialog.FileName, FileMode.Create))
                    {
                        encoder.Save(stream);
                    }
                    // Restore previously saved layout
                    imageCanvas.LayoutTransform = transform;
                }
            }
            catch (Exception ex)
            {
                imageCanvas.LayoutTransform = transform;
                Xceed.Wpf.Toolkit.MessageBox.Show(ex.Message, "Saving failed!", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Shows a print dialog with all pages selected and user page ranges allowed.
        /// </summary>
        private void PrintButton_Click(object sender, RoutedEventArgs e)
        {
            //Create a print dialog box..
            PrintDialog printDlg = new PrintDialog();
            printDlg.PageRangeSelection = PageRangeSelection.AllPages;
            printDlg.UserPageRangeEnabled = true;

            printDlg.ShowDialog();
        }

        /// <summary>
        /// The state of the button button which indicates looping is retrieved.
        /// </summary>
        private void Loop_Click(object sender, RoutedEventArgs e)
        {
            // The loop flag is read by PreviousButton_Click and ShowNextFrame when the first or
            // last frame is reached.
            if ((bool)activateLoop.IsChecked)
            {
                loop = true;
            }
            else
            {
                loop = false;
            }
        }

        /// <summary>
        /// Controls drawing of grid on canvas on if state of checkbox drawGrid16x16 is checked.
        /// Grid size is 16x16 pixels.
        /// </summary>
        /// <param name="sender"></param> 
        private void drawGrid16x16_Click(object sender, RoutedEventArgs e)
        {
            // Any exception is swallowed, for example a null grid before the first YUV file is
            // opened.
            try
            {
                if ((bool)drawGrid16x16.IsChecked)
                {
                    mbGrid16x16.Draw_MacroBlock_Grid_16x16();
                }
                else
                {
                    mbGrid16x16.Remove_MacroBlock_Grid();
                }
            }
            catch
            {
            }
           
        }

        /// <summary>
        /// Controls drawing of grid on canvas on if state of checkbox drawGrid32x32 is checked.
        /// Grid size is 32x32 pixels.
        /// </summary>
        /// <param name="sender"></param> 
        private void drawGrid32x32_Click(object sender, RoutedEventArgs e)
        {
            // Also called by ShowFile with a null RoutedEventArgs to redraw the new 32x32 grid.
            try
            {
                if ((bool)drawGrid32x32.IsChecked)
                {
                    mbGrid32x32.Draw_MacroBlock_Grid_32x32();
                }
                else
                {
                    mbGrid32x32.Remove_MacroBlock_Grid();
                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Controls drawing of grid on canvas on if state of checkbox drawGrid64x64 is checked.
        /// Grid size is 64x64 pixels.
        /// </summary>
        /// <param name="sender"></param> 
        private void drawGrid64x64_Click(object sender, RoutedEventArgs e)
        {
            // Also called by ShowFile with a null RoutedEventArgs to redraw the new 64x64 grid.
            try
            {
                if ((bool)drawGrid64x64.IsChecked)
                {
                    mbGrid64x64.Draw_MacroBlock_Grid_64x64();
                }
                else
                {
                    mbGrid64x64.Remove_MacroBlock_Grid();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Starts a fixed encoder executable with two fixed configuration files, without the shell
        /// and with its own console window. It does not wait for the process; a launch error such
        /// as a missing executable is only written to the console.
        /// </summary>
        private void Encode_Click(object sender, RoutedEventArgs e)
        {
            Process process = new Process();
            try
            {
                // Start the process directly without the shell
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.FileName = "C:\\Users\\sampleuser\\Desktop\\HEVCToolset\\Binaries\\TAppEncoder.exe";
                process.StartInfo.CreateNoWindow = false;
                process.StartInfo.Arguments = "-c C:\\Users\\sampleuser\\Desktop\\HEVCToolset\\Binaries\\cfg\\encoder_lowdelay_main_error.cfg -c C:\\Users\\sampleuser\\Desktop\\HEVCToolset\\Binaries\\cfg\\per-sequence\\Mobile.cfg";
                process.Start();
            }
            catch (Exception excpt)
            {
                Console.WriteLine(excpt.Message);
            }
        }

        /// <summary>
        /// Starts a fixed decoder executable that reads a fixed bitstream and writes a fixed YUV
        /// output, without waiting; launch errors go to the console only.
        /// </summary>
        private void Decode_Click(object sender, RoutedEventArgs e)
        {
            Process process = new Process();
            try
            {
                // Start the process directly without the shell
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.FileName = "C:\\Users\\sampleuser\\Desktop\\HEVCToolset\\Binaries\\TAppDecoder.exe";
                process.StartInfo.CreateNoWindow = false;
                process.StartInfo.Arguments = "-b C:\\Users\\sampleuser\\Desktop\\HEVCToolset\\Binaries\\str.bin -o C:\\Users\\sampleuser\\Desktop\\HEVCToolset\\Binaries\\dec.yuv";
                process.Start();
            }
            catch (Exception excpt)
            {
                Console.WriteLine(excpt.Message);
            }
        }

        /// <summary>
        /// Mirrors the checkbox into the sequence flag, reprocesses the current 0-based frame and
        /// shows the result; any failure is reported in a message box.
        /// </summary>
        private void YComponent_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // toggle the Y component
                if ((bool)YComponent.IsChecked)
                {
                    sequence.ShowY = true;
                }
                else
                {
                    sequence.ShowY = false;
                }

                sequence.Process(CurrentFrame - 1);

                // Show it on the display.
                currentImage.Source = sequence.currentBitmap.ToImageSource();
            }
            catch (Exception ex)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show(ex.Message, "Displaying failed!", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Same path as the Y toggle, for the U component.
        /// </summary>
        private void UComponent_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // toggle the U component
                if ((bool)UComponent.IsChecked)
                {
                    sequence.ShowU = true;
                }
                else
                {
                    sequence.ShowU = false;
                }

                sequence.Process(CurrentFrame - 1);
                // Show it on the display.
                currentImage.Source = sequence.currentBitmap.ToImageSource();
            }
            catch (Exception ex)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show(ex.Message, "Displaying failed!", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Same path as the Y toggle, for the V component.
        /// </summary>
        private void VComponent_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // toggle the V component
                if ((bool)VComponent.IsChecked)
                {
                    sequence.ShowV = true;
                }
                else
                {
                    sequence.ShowV = false;
                }

                sequence.Process(CurrentFrame - 1);
                // Show it on the display.
                currentImage.Source = sequence.currentBitmap.ToImageSource();
            }
            catch (Exception ex)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show(ex.Message, "Displaying failed!", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Runs with the path, size, skip, mode and frame count set on fe in FileSelected and by
        /// the extraction handlers.
        /// </summary>
        private void StartExtraction_Click(object sender, RoutedEventArgs e)
        {
            // open file for frame extraction
            fe.OpenFileForExtraction();
        }

        /// <summary>
        /// Changes the mode, which defines which type of frames are saved.
        /// </summary>
        private void ExtractMode_Click(object sender, RoutedEventArgs e)
        {
            // Activates skip mode for extraction
            if ((bool)ExtractMode.IsChecked)
            {
                // Checked means mode 1 and unchecked mode 0; FileSelected applies the same mapping
                // when a YUV file opens.
                fe.Mode = 1;
            }
            else
            {
                fe.Mode = 0;
            }
        }

        /// <summary>
        ///  Changes the min. value for extraction.
        /// </summary>
        private void integerUpDown_skip_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Convert.ToInt32 turns a cleared spinner, a null value, into 0.
            fe.Skip = Convert.ToInt32(integerUpDown_skip.Value);
        }

        /// <summary>
        /// Copies every SNM setting just before the computation, so the result does not depend on
        /// the value-changed handlers having fired. Each .Value.Value throws
        /// InvalidOperationException on an empty spinner, which StartSNM_Click reports.
        /// CurrentWidth and CurrentHeight must be set first.
        /// </summary>
        private void SetSNMControlData()
        {
            snm.Low_Range = doubleUpDown_lowRange.Value.Value;
            snm.High_Range = doubleUpDown_highRange.Value.Value;
            snm.Ref_SNM = doubleUpDown_refSNM.Value.Value;
            snm.Years = integerUpDown_years.Value.Value;
            snm.HistogramGranularity = integerUpDownHistogramGranularity.Value.Value;
            snm.BlockHeight = integerUpDownBlockHeight.Value.Value;
            snm.BlockWidth = integerUpDownBlockWidth.Value.Value;
            snm.BalancingRate = integerUpDownBalancingFrequency.Value.Value;
            snm.WordSize = WordSize;

            snm.Width = CurrentWidth;
            snm.Height = CurrentHeight;
        }

        /// <summary>
        /// Triggers the process of SNM data retrieval.
        /// </summary>
        private void StartSNM_Click(object sender, RoutedEventArgs e)
        {
            // Trigger process only if a file is already opened.
            if (!ReferenceEquals(snm, null))
            {
                // Order matters: the word-size adjustment may change IndividualMemorySize, which
                // the individual branch then uses for its size and dimensions. The adjustment runs
                // even in frame mode, and the computation continues whether the user accepts it or
                // not.
                try
                {
                    // In case of memory sizes which do not match the word size configured ramp up the bitstream size until it fits
                    AdoptMemorySizeToWordSize();
                    
                    // Set width and height of the window to frame size in case its computed for the SRAM frame
                    if ((bool)MemoryFrameRadioButton.IsChecked)
                    {
                        // In frame mode the memory is one luma plane laid out at the frame's own
                        // width and height.
                        CurrentWidth = DefaultMemoryWidth;
                        CurrentHeight = DefaultMemoryHeight;
                        snm.MemorySize = DefaultMemorySize;
                    }
                    // Set width and height of the window according to the size specified in width and height in case its computed for an individual SRAM file
                    else
                    {
                        // Derives a width and height that multiply exactly to
                        // IndividualMemorySize.
                        ComputeWidthAndHeightForIndividualMemory();
                        CurrentWidth = IndividualMemoryWidth;
                        CurrentHeight = IndividualMemoryHeight;
                        snm.MemorySize = IndividualMemorySize;
                    }

                    SetSNMControlData();

                    snm.SNM_Computation();

                    // Plots become usable only after a successful computation; checking the
                    // box-plot radio sets a BoxPlotViewModel as PlotGrid's data context.
                    EnablePlots();

                    // Set boxplot as initial plotting option
                    BoxplotRadioButton.IsChecked = true;
                }
                catch (Exception ex)
                {
                    // GetBaseException shows the innermost exception's message.
                    Xceed.Wpf.Toolkit.MessageBox.Show(ex.GetBaseException().Message, "SNM computation failed!", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else
            {
                Console.WriteLine("File for SNM computation was not opened");
            }
        }

        /// <summary>
        /// Enables every plot selector and the plot save button.
        /// </summary>
        private void EnablePlots()
        {
            BoxplotRadioButton.IsEnabled = true;
            HistogramRadioButton.IsEnabled = true;
            HeatmapRadioButton.IsEnabled = true;
            DegradationRadioButton.IsEnabled = true;
            HistogramComboBox.IsEnabled = true;
            HeatmapCombobox.IsEnabled = true;
            SavePlot.IsEnabled = true;
        }

        /// <summary>
        /// The minimum value of the normal truncated distribution in SNM degredation analysis box.
        /// </summary>
        private void doubleUpDown_lowRange_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            snm.Low_Range = Convert.ToDouble(doubleUpDown_lowRange.Value);
        }

        /// <summary>
        /// The maximum value of the normal truncated distribution in the SNM degredation analysis box.
        /// </summary>
        private void doubleUpDown_highRange_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Same pattern as the low range: pushed immediately and copied again before computing.
            snm.High_Range = Convert.ToDouble(doubleUpDown_highRange.Value);
        }

        /// <summary>
        /// The period of time through which SNM degredation is calculated.
        /// </summary>
        private void integerUpDown_years_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A cleared spinner gives 0 years through Convert.ToInt32.
            snm.Years = Convert.ToInt32(integerUpDown_years.Value);
        }

        /// <summary>
        /// The reference SNM.
        /// </summary>
        private void doubleUpDown_refSNM_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Pushed immediately; a cleared spinner gives 0.
            snm.Ref_SNM = Convert.ToDouble(doubleUpDown_refSNM.Value);
        }

        /// <summary>
        /// Number of columns / rows in the TSPG histogram.
        /// </summary>
        private void integerUpDownHistogramGranularity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Pushed immediately; a cleared spinner gives 0.
            snm.HistogramGranularity = Convert.ToInt32(integerUpDownHistogramGranularity.Value);
        }

        /// <summary>
        /// Exits the application safely.
        /// </summary>
        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            // Shutdown closes the window, so RibbonWindow_Closing saves the settings.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Saves the settings when the window is closing.
        /// </summary>
        private void RibbonWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every close, including closes triggered by Application.Current.Shutdown.
            SaveSettings();
        }

        /// <summary>
        /// Writes seven values in a fixed order: float, string, int, bool, string, string, string.
        /// LoadSettings reads the same types in the same order, so any change here must be mirrored
        /// there. Failures only reach the console.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                // currentDirectory was captured when the class was first loaded, so later changes
                // of the working directory are not reflected.
                decoderPath = currentDirectory;
                encoderParameters = "-w 1920 -h 1080 -ip 32";
                
                // Overwrite Settings.dat with new values on exit.
                using (BinaryWriter binWriter =
                    new BinaryWriter(File.Open(settingsName, FileMode.Create)))
                {
                    binWriter.Write(1.25f);
                    binWriter.Write("c:\\Temp");
                    binWriter.Write(10);
                    binWriter.Write(true);
                    binWriter.Write(@"C:\narf");
                    binWriter.Write(decoderPath);
                    binWriter.Write(encoderParameters);
                }
            } // try
            catch (Exception e)
            {
                Console.WriteLine("The process failed: {0}", e.ToString());
            }

        }

        // Loads old settings from the default settings file.
        private void LoadSettings()
        {
            // Open file if it exists.
            if (File.Exists(settingsName))
            {
                // Reads the fields in exactly the order SaveSettings writes them. There is no try
                // block, so a truncated or foreign file throws EndOfStreamException out of the
                // window constructor.
                using (BinaryReader binReader =
                    new BinaryReader(File.Open(settingsName, FileMode.Open, FileAccess.Read)))
                {
                    float opacity = binReader.ReadSingle();
                    string path = binReader.ReadString();
                    int jpegQuality = binReader.ReadInt32();
                    bool histogram = binReader.ReadBoolean();
                    string input_binary_path = binReader.ReadString();
                    binReader.ReadString();
                    binReader.ReadString();
                }
            }
        } // LoadSettings


        private void BoxplotRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Each check creates a fresh view model; the aging tab's Plot binds its Model to this
            // data context.
            PlotGrid.DataContext = new BoxPlotViewModel();
        }
        private void DegradationRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Setting a non-null data context here or in the box-plot handler is what lets the
            // histogram and heatmap handlers act.
            PlotGrid.DataContext = new HistogramSNMDegradationViewModel();
        }

        private void HistogramRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Acts only once a data context exists, so before the first box-plot or degradation
            // view this check does nothing.
            if (PlotGrid.DataContext != null)
                {
                    PlotGrid.DataContext = new HistogramViewModel();
                }
        }

        private void HeatmapRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            // Like the histogram handler, replaces the view model only after a data context has
            // been set.
            if (PlotGrid.DataContext != null)
            {
                PlotGrid.DataContext = new HeatMapViewModel();
            }
        }

        /// <summary>
        /// printPlot is the Plot created on the last switch to the aging tab, or the initial
        /// unattached Plot if that tab was never shown.
        /// </summary>
        private void SavePlot_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = ".png files|*.png";
            saveFileDialog.DefaultExt = ".png";

            if (saveFileDialog.ShowDialog(this).Value)
            {
                // Only ".png" is handled; any other extension saves nothing.
                string extension = System.IO.Path.GetExtension(saveFileDialog.FileName).ToLower();

                switch (extension)
                {
                    case ".png":
                        printPlot.SaveBitmap(saveFileDialog.FileName, 0, 0, OxyColors.Automatic);
                        break;
                } // switch
            } // if count
        }

        /// <summary>
        /// Explorer's /select argument opens the folder with the file highlighted; quotes are
        /// stripped from the name before wrapping it in quotes so paths with spaces stay one
        /// argument.
        /// </summary>
        private void OpenContainingFolder(string fileName)
        {
            //combine the arguments together
            //it doesn't matter if there is a space after ','
            string argument = "/select,\"" + fileName.Replace("\"", "") + "\"";
            System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo("Explorer.exe", argument);
            System.Diagnostics.Process.Start(processStartInfo);
        }

        private void HeatmapCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The index is stored in a static field on HeatMapViewModel before a new instance is
            // created. Checking the radio runs HeatmapRadioButton_Checked, which may already build
            // one, so with a data context present the view model is built twice.
            HeatMapViewModel.selectedIndex = HeatmapCombobox.SelectedIndex;

            HeatmapRadioButton.IsChecked = true;

            if (PlotGrid.DataContext != null)
            {
                PlotGrid.DataContext = new HeatMapViewModel();
            }
        }

        private void HistogramComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same pattern as the heatmap: static index first, then the radio, then a fresh view
            // model when a data context exists.
            HistogramViewModel.selectedIndex = HistogramComboBox.SelectedIndex;

            HistogramRadioButton.IsChecked = true;

            if (PlotGrid.DataContext != null)
            {
                PlotGrid.DataContext = new HistogramViewModel();
            }
        }

        private void comboBoxBalancingMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index order follows comboBoxBalancingModeSource.
            snm.BalancingMode = comboBoxBalancingMode.SelectedIndex;
        }

        private void integerUpDownBlockWidth_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A cleared spinner gives 0 through Convert.ToInt32; SetSNMControlData copies the
            // value again before computing.
            snm.BlockWidth = Convert.ToInt32(integerUpDownBlockWidth.Value);
        }

        private void integerUpDownBlockHeight_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Same as the block width: pushed immediately, copied again before computing.
            snm.BlockHeight = Convert.ToInt32(integerUpDownBlockHeight.Value);
        }

        private void integerUpDownBalancingFrequency_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Pushed immediately; a cleared spinner gives 0.
            snm.BalancingRate = Convert.ToInt32(integerUpDownBalancingFrequency.Value);
        }

        private void MemoryFrameRadioButton_Click(object sender, RoutedEventArgs e)
        {
            // Only the control state changes; StartSNM_Click decides the memory mode from the
            // radio button itself.
            MemoryFixedSizeTextBox.IsEnabled = true;
            MemoryIndividualSizeIntegerUpDown.IsEnabled = false;
        }

        private void MemoryIndividualRadioButton_Click(object sender, RoutedEventArgs e)
        {
            MemoryFixedSizeTextBox.IsEnabled = false;
            // Enables the individual size spinner, whose value StartSNM_Click uses when this radio
            // is checked.
            MemoryIndividualSizeIntegerUpDown.IsEnabled = true;
        }

        private void MemoryIndividualSizeIntegerUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Sizes are kept even: 25025 becomes 25026, and that assignment re-enters this handler
            // with the even value, which is stored. For a cleared spinner, the lifted null % 2 !=
            // 0 is true and null + 1 stays null, so nothing changes and IndividualMemorySize keeps
            // its previous value.
            if (MemoryIndividualSizeIntegerUpDown.Value % 2 != 0 || MemoryIndividualSizeIntegerUpDown.Value == null)
            {
                MemoryIndividualSizeIntegerUpDown.Value = MemoryIndividualSizeIntegerUpDown.Value + 1;
            }

            if (MemoryIndividualSizeIntegerUpDown.Value.HasValue)
            {
                IndividualMemorySize = (int)MemoryIndividualSizeIntegerUpDown.Value;
            }
        }

        /// <summary>
        /// Rebuilds both bit selectors for the current word size. The histogram lists bits
        /// 0..WordSize-1; the heatmap lists the same bits plus three averages. For a WordSize of 8,
        /// the histogram has 8 items and the heatmap 11, with "Total AVG" at index 10.
        /// </summary>
        private void UpdateWordSizeDependentControls()
        {
            // Fill HistogramComboBox dynamically and set initial selectio index to 0
            comboBoxBitNumberHistogram = new object[WordSize];

            for (int i = 0; i < WordSize; i++)
            {
                comboBoxBitNumberHistogram[i] = i;
            }

            Binding filterComboBoxBinding = new Binding();
            filterComboBoxBinding.Source = comboBoxBitNumberHistogram;
            HistogramComboBox.SetBinding(ItemsControl.ItemsSourceProperty, filterComboBoxBinding);
            // When the selection changes, this fires HistogramComboBox_SelectionChanged, which
            // checks the histogram radio; the heatmap reset below then checks the heatmap radio,
            // which is left selected.
            HistogramComboBox.SelectedIndex = 0;

            // Fill HeatmapComboBox dynamically and set initial selectio index to 0
            comboBoxBitNumberHeatmap = new object[WordSize + 3];

            for (int i = 0; i < WordSize; i++)
            {
                comboBoxBitNumberHeatmap[i] = i;
            }

            // The averages sit at indices WordSize, WordSize+1 and WordSize+2, just after the bit
            // numbers.
            comboBoxBitNumberHeatmap[WordSize] = "Lower Half AVG";
            comboBoxBitNumberHeatmap[WordSize + 1] = "Upper Half AVG";
            comboBoxBitNumberHeatmap[WordSize + 2] = "Total AVG";

            Binding filterComboBoxBinding2 = new Binding();
            filterComboBoxBinding2.Source = comboBoxBitNumberHeatmap;
            HeatmapCombobox.SetBinding(ItemsControl.ItemsSourceProperty, filterComboBoxBinding2);
            HeatmapCombobox.SelectedIndex = 0;
        }

        private void MemoryWordSizeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The items are boxed ints, so the cast unboxes them directly.
            WordSize = (int) MemoryWordSizeComboBox.SelectedItem;
            UpdateWordSizeDependentControls();
        }

        /// <summary>
        /// Halves the size while it is even and above 1024, so the width always divides the size
        /// exactly. For 65536 the width goes 32768 … 1024 and stops, giving 1024 x 64; 3000 gives
        /// 1500 then 750, so 750 x 4; 25026 becomes 12513 after one halving because that is odd, so
        /// 12513 x 2. A size at or below 1024 stays one row, and 0 makes the height division throw.
        /// </summary>
        private void ComputeWidthAndHeightForIndividualMemory()
        {
            // Find a suitable width for the bitstream.
            int evaluatedWidth = IndividualMemorySize;

            while (evaluatedWidth % 2 == 0 && evaluatedWidth > generalFileDefaultWidth) evaluatedWidth = evaluatedWidth / 2;
            
            // Compute height of the bitstream.
            int evaluatedHeight = IndividualMemorySize / evaluatedWidth;

            IndividualMemoryWidth = evaluatedWidth;
            IndividualMemoryHeight = evaluatedHeight;
        }

        /// <summary>
        /// Works in bits, because word sizes are given in bits and memory sizes in bytes. For 25026
        /// bytes and 32-bit words, 200208 % 32 = 16, so 16 bits, 2 bytes, are missing and the size
        /// grows to 25028. Byte sizes always give multiples of 8 bits, so 8-bit words never need
        /// padding.
        /// </summary>
        private void AdoptMemorySizeToWordSize()
        {
             int bitsRest = (IndividualMemorySize * 8) % WordSize;
             int missingBits = WordSize - bitsRest;
             int missingBytes = missingBits / 8;

             // if memory size if not a multiple of word size adopt it 
             if (bitsRest != 0)
             {
                int oldMemorySize = IndividualMemorySize;
                IndividualMemorySize = IndividualMemorySize + missingBytes;

                string errorMessage = "Current memory size does not match word size! Memory size will be increased from " 
                                       + oldMemorySize + " to " + IndividualMemorySize + " bytes.";

                string errorHeader = "Memory Size not fitting Word Size!";

                // Request user to confirm memory size increase
                MessageBoxResult boxResult = Xceed.Wpf.Toolkit.MessageBox.Show(errorMessage, errorHeader, MessageBoxButton.OKCancel, MessageBoxImage.Warning);

                if (boxResult == MessageBoxResult.OK)
                {
                    // The spinner is synced to the padded size; its ValueChanged handler stores it
                    // again.
                    MemoryIndividualSizeIntegerUpDown.Value = IndividualMemorySize;
                }

                // Revert...
                else
                {
                    // Cancelling restores both the spinner and the field; StartSNM_Click continues
                    // with the unpadded size.
                    MemoryIndividualSizeIntegerUpDown.Value = oldMemorySize;
                    IndividualMemorySize = oldMemorySize;
                }
             }             
        }

        /// <summary>
        /// Allows opening files by dragging and dropping.
        /// </summary>
        private void zoombox_Drop(object sender, DragEventArgs e)
        {
            // Each dropped file runs through FileSelected in order, so several YUV files each
            // prompt for a size and the last one stays loaded.
            if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
            {
                string[] array = (string[])e.Data.GetData(System.Windows.DataFormats.FileDrop);

                foreach (string file in array)
                {
                    FileSelected(file);
                    Console.WriteLine(file);
                }
            }
        }

        /// <summary>
        /// Both containers are cleared before rebuilding, because an element can have only one
        /// visual parent and the same image, grids and zoombox are re-added on every switch. Tabs
        /// other than these two leave PlotGrid empty.
        /// </summary>
        private void ribbon_SelectedTabChanged(object sender, SelectionChangedEventArgs e)
        {
            PlotGrid.Children.Clear();
            imageCanvas.Children.Clear();

            if (HomeTab.IsSelected)
            {
                zoombox.Focusable = true;
                zoombox.IsTabStop = true;
                zoombox.AllowDrop = true;

                // Removing the handler before adding it keeps exactly one Drop subscription
                // however often the home tab is selected.
                zoombox.Drop -= new DragEventHandler(zoombox_Drop);
                zoombox.Drop += new DragEventHandler(zoombox_Drop);

                imageCanvas.SnapsToDevicePixels = true;

                // Nearest-neighbour scaling keeps individual pixels sharp when the zoombox
                // enlarges the frame.
                RenderOptions.SetBitmapScalingMode(imageCanvas, BitmapScalingMode.NearestNeighbor);

                // The image goes first so every overlay added after it renders on top.
                imageCanvas.Children.Add(currentImage);

                if (mbGrid16x16 != null)
                {
                    imageCanvas.Children.Add(mbGrid16x16);
                    imageCanvas.Children.Add(mbGrid32x32);
                    imageCanvas.Children.Add(mbGrid64x64);
                }

                if (memAccGrid != null)
                {
                    imageCanvas.Children.Add(memAccGrid);
                }
                
                // The canvas becomes the zoombox content, and the zoombox fills PlotGrid.
                zoombox.Content = imageCanvas;
                PlotGrid.Children.Add(zoombox);
            }

            else if (AgingAnalysisTab.IsSelected)
            {
                Plot plot = new Plot();

                Binding bindModel = new Binding();
                bindModel.Path = new PropertyPath("Model");

                // The binding has no source, so it resolves Model against the inherited data
                // context, the view model set on PlotGrid by the radio handlers.
                plot.SetBinding(OxyPlot.Wpf.Plot.ModelProperty, bindModel);

                PlotGrid.Children.Add(plot);
                // Kept so SavePlot_Click saves the plot currently on screen.
                printPlot = plot;
            }
        }
        private void Help_Click(object sender, RoutedEventArgs e)
        {
            // Help.pdf is looked up in the process's current directory, not necessarily the
            // executable's folder.
            string path = Environment.CurrentDirectory + @"\" + @"Help.pdf";

            if (File.Exists(path))
            {
                Process.Start(path);
            }
            else
            {
                String errorMessage = "An error occurred. 'Help.pdf' could not be found. Please make sure the help file resides within the executable directory!";
                String errorHeader = "Help file could not be found!!";

                Xceed.Wpf.Toolkit.MessageBox.Show(errorMessage, errorHeader, MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        /// <summary>
        /// Frame width for YUV files, or 1024 for general files.
        /// </summary>
        public int DefaultMemoryWidth { get; set; }

        /// <summary>
        /// Frame height for YUV files, or 64 for general files.
        /// </summary>
        public int DefaultMemoryHeight { get; set; }


        /// <summary>
        /// Set by ComputeWidthAndHeightForIndividualMemory; width times height always equals
        /// IndividualMemorySize.
        /// </summary>
        public int IndividualMemoryWidth { get; set; }

        public int IndividualMemoryHeight { get; set; }

        /// <summary>
        /// Static; set in StartSNM_Click from either the default or the individual dimensions.
        /// </summary>
        public static int CurrentWidth
        {
            get { return currentWidth; }
            set { currentWidth = value; }
        }

        /// <summary>
        /// Static; set alongside CurrentWidth.
        /// </summary>
        public static int CurrentHeight
        {
            get { return currentHeight; }
            set { currentHeight = value; }
        }

        /// <summary>
        /// Bytes of one luma plane for YUV files, or 65536 for general files.
        /// </summary>
        public int DefaultMemorySize { get; set; }

        /// <summary>
        /// Kept even by the spinner handler and padded to whole words by AdoptMemorySizeToWordSize.
        /// </summary>
        public int IndividualMemorySize { get; set; }

        /// <summary>
        /// In bits; 8 from the constructor until the word-size combo box changes it.
        /// </summary>
        public int WordSize { get; set; }

        // Initializes a string list as Source for combo box BalancingModeSource
        private static string[] comboBoxBalancingModeSource = new String[]{
                                 "Standard",
                                 "Circular Swap",
                                 "Circular Shift",
                                 "Inversion"
        };

        /// <summary>
        /// Array order defines the index stored in snm.BalancingMode.
        /// </summary>
        public static string[] ComboBoxBalancingModeSource
        {
            get { return comboBoxBalancingModeSource; }
            set { comboBoxBalancingModeSource = value; }
        }

        // Initializes a list as Source for combo box MemoryWordSize
        private static object[] comboBoxMemoryWordSize = new object[]{
                                8,
                                16,
                                32,
                                64,
                                128,
                                256, 
                                512
        };

        /// <summary>
        /// Both stay null until UpdateWordSizeDependentControls builds them for a word size.
        /// </summary>
        private static object[] comboBoxBitNumberHeatmap;
        private static object[] comboBoxBitNumberHistogram;

        public static object[] ComboBoxBitNumberHeatmap
        {
            get { return comboBoxBitNumberHeatmap; }
            set { comboBoxBitNumberHeatmap = value; }
        }

        public static object[] ComboBoxBitNumberHistogram
        {
            get { return comboBoxBitNumberHistogram; }
            set { comboBoxBitNumberHistogram = value; }
        }

        /// <summary>
        /// Values in bits; MemoryWordSizeComboBox_SelectionChanged casts the selected item to int.
        /// </summary>
        public static object[] ComboBoxMemoryWordSize
        {
            get { return comboBoxMemoryWordSize; }
            set { comboBoxMemoryWordSize = value; }
        }

        // Define current path where application runs.
        private static string currentDirectory = Directory.GetCurrentDirectory();
    } // End Class
} // End Namespace
