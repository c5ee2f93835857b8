/*
 * Asks the user for a raw sequence's frame width and height, and guesses both from the sequence's
 * filename. The constructor adds two controls built in code, a ratio label and a ratio combo box,
 * to the grid. It then calls AnalyzeFilename, which sets isLuma and picks a preset either by
 * filename keywords or by parsing a WIDTHxHEIGHT pattern. It then sets the radio buttons, the
 * resolution combo box and the width and height text boxes. Presets live in parallel name, width
 * and height arrays, one set per family, and the combo box's ItemsSource reference tells the
 * selection handler which family is shown. Accepting parses the text boxes, and callers read
 * SeqWidth, SeqHeight and IsLuma once DialogResult is true.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TorriNia
{
    /// <summary>
    /// Window to ask for the sequence's resolution
    /// </summary>
    public partial class FrameSizeWindow : Window
    {
        /// <summary>
        /// Attributes
        /// </summary>
        private int width;
        /// <summary>
        /// width and height hold the guess from AnalyzeFilename, and later the values parsed in
        /// acceptButton_Click; AnalyzeFilename resets both to 0 before guessing.
        /// </summary>
        private int height;
        /// <summary>
        /// Each selector is an index into its family's Names, Width and Height arrays, which are
        /// parallel: entry i of all three must describe the same preset and the three must stay
        /// equal in length. A selector is set only by AnalyzeFilename and is read right after to
        /// fill the controls.
        /// </summary>
        private int CIF_selector;
        private int _16_9_selector;
        private int _16_10_selector;
        private int _3_2_selector;
        private int _5_4_selector;
        private int _4_3_selector;
        /// <summary>
        /// Set by AnalyzeFilename from ContainsLumaDataOnly each time a filename is analysed; the
        /// property setter lets a caller override the guess.
        /// </summary>
        private bool isLuma;

        #region UI and Window feature


        /// <summary>
        /// isLuma is set to true if the imported sequences consist of luma samples only
        /// </summary>
        public bool IsLuma
        {
            get
            {
                return isLuma;
            }
            set
            {
                this.isLuma = value;
            }
        }

        //Specific elements that will be generated to show the ratios only 
        //if the 'Other' radio button is selected
        ComboBox ratioBox = new ComboBox();
        /// <summary>
        /// ratioLabel and ratioBox exist only in code, not in XAML. They are added to the grid once
        /// in the constructor, and after that they are only restyled and shown or hidden by
        /// CreateRatioLabel and CreateRatioCombobox.
        /// </summary>
        Label ratioLabel = new Label();


        //The CIF source resolution names, width and height
        string[] CIF_Names = new string[12]
        {
            "SQCIF\t  (128x96)",
            "QSIF(525) (176x120)",
            "QCIF\t  (176x144)",
            "QCIF+\t  (176x220)",
            "SIF(525)\t  (352x240)",
            "CIF\t  (352x288)",
            "2CIF\t  (704x576)",
            "DCIF\t  (528x384)",
            "4SIF(525)  (704x480)",
            "4CIF\t  (704x576)",
            "9CIF\t  (1056x864)",
            "16CIF\t  (1408x1152)",
        };

        //width of CIF resolutions
        int[] CIF_Width = new int[12]
        {
            128,
            176,
            176,
            176,
            352,
            352,
            704,
            528,
            704,
            704,
            1056,
            1408,
        };
        //height of CIF resolutions
        int[] CIF_Height = new int[12]
        {
            96,
            120,
            144,
            220,
            240,
            288,
            288,
            384,
            480,
            576,
            864,
            1152,
        };

        //ratio 16:9 resolutions name
        string[] _16_9_Names = new string[3]
        {
            "WVGA\t (854x480)",
            "HD 720\t (1280x720)",
            "HD 1080 (1920x1080)",
        };
        //ratio 16:9 resolutions width
        int[] _16_9_Width = new int[3]
        {
            854,
            1280,
            1920,
        };
        //ratio 16:9 resolutions height
        int[] _16_9_Height = new int[3]
        {
            480,
            720,
            1080,
        };


        //ratio 16:10 resolutions names 
        string[] _16_10_Names = new string[4]
        {
            "CGA\t (320x200)",
            "WSXGA+ (1680x1050)",
            "WUXGA\t (1920x1200)",
            "WQXGA\t (2560x1600)",
        };

        //ratio 16:10 resolutions width
        int[] _16_10_Width = new int[4]
        {
            320,
            1680,
            1920,
            2560,
        };
        //ratio 16:10 resolutions height
        int[] _16_10_Height = new int[4]
        {
            200,
            1050,
            1200,
            1600,
        };


        //ratio 3:2 resolutions name
        string[] _3_2_Names = new string[1]
        {
            "NTSC\t (720x480)",
        };
        //ratio 3:2 resolutions width
        int[] _3_2_Width = new int[1]
        {
            720,
        };
        //ratio 3:2 resolutions height
        int[] _3_2_Height = new int[1]
        {
            480,
        };


        //ratio 5:4 resolutions names
        string[] _5_4_Names = new string[2]
        {
            "SXGA\t (1280x1024)",
            "QSXGA\t (2560x2048)",
        };
        //ratio 5:4 resolutions width
        int[] _5_4_Width = new int[2]
        {
            1280,
            2560,
        };
        //ratio 5:4 resolutions height
        int[] _5_4_Height = new int[2]
        {
            1024,
            2048,
        };


        //ratio 4:3 resolutions names
        string[] _4_3_Names = new string[8]
        {
            "QVGA\t (320x240)",
            "VGA\t (640x480)",
            "PAL\t (768x576)",
            "SVGA\t (800x600)",
            "XGA\t (1024x768)",
            "SXGA+\t (1400x1050)",
            "UXGA\t (1600x1200)",
            "QXGA\t (2048x1536)",
        };
        //ratio 4:3 resolutions width
        int[] _4_3_Width = new int[8]
        {
            320,
            640,
            768,
            800,
            1024,
            1400,
            1600,
            2048,
        };
        //ratio 4:3 resolutions height
        int[] _4_3_Height = new int[8]
        {
            240,
            480,
            576,
            600,
            768,
            1050,
            1200,
            1536,
        };

        //possible ratios
        string[] ratios = new string[5]
        {
            "5:4",
            "4:3",
            "3:2",
            "16:10",
            "16:9"
        };

        /// <summary>
        /// Subscribing to SelectionChanged before anything else means every later programmatic
        /// change of ratioBox.SelectedIndex runs ratioBox_SelectionChanged, including the changes
        /// made inside AnalyzeFilename.
        /// </summary>
        public FrameSizeWindow(string filename)
        {
            InitializeComponent();

            //Assign the event for the selectionChanged
            ratioBox.SelectionChanged += new SelectionChangedEventHandler(ratioBox_SelectionChanged);

            // Added once only: later code changes just their properties, and WPF throws if the
            // same element is added to a panel a second time.
            grid.Children.Add(ratioLabel);
            grid.Children.Add(ratioBox);

            // Runs last, so the XAML controls created by InitializeComponent and the two ratio
            // controls already exist when the guess is written into them.
            AnalyzeFilename(filename);
        }

        
        /// <summary>
        /// Restyles the one existing label on each call, with fixed text, height and a top-left
        /// margin, then sets Visible or Hidden. Hidden keeps the label's layout slot, unlike
        /// Collapsed.
        /// </summary>
        private void CreateRatioLabel(bool visible)
        {
            ratioLabel.Content = "Ratio:";
            ratioLabel.Height = 28;
            ratioLabel.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            ratioLabel.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            ratioLabel.Margin = new Thickness(40, 51, 0, 0);
            if (visible == true)
            {
                ratioLabel.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                ratioLabel.Visibility = System.Windows.Visibility.Hidden;
            }
        }


        /// <summary>
        /// Rebinds ItemsSource to ratios on each call. The order of ratios fixes what SelectedIndex
        /// means everywhere else: 0 is 5:4, 1 is 4:3, 2 is 3:2, 3 is 16:10 and 4 is 16:9. The top
        /// margin of 51 matches the label's, so both sit on the same row.
        /// </summary>
        private void CreateRatioCombobox(bool visible)
        {   
            ratioBox.IsEditable = false;
            ratioBox.IsReadOnly = true;
            ratioBox.ItemsSource = ratios;
            ratioBox.Height = 23;
            ratioBox.Width = 80;
            ratioBox.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            ratioBox.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            ratioBox.Margin = new Thickness(0, 51, 245, 0);
            if (visible == true)
            {
                ratioBox.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                ratioBox.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        #endregion

        /// <summary>
        /// All tests are case-sensitive substring checks: either luma in lower case, or a y or Y
        /// with an underscore or hyphen on both sides. For example, akiyo_y_cif.yuv gives true,
        /// while akiyo_Y.yuv gives false because nothing follows the Y, and Luma with a capital L
        /// also gives false.
        /// </summary>
        private bool ContainsLumaDataOnly(string filename)
        {
            if (filename.Contains("luma") 
                || filename.Contains("_y_")
                || filename.Contains("_Y_")
                || filename.Contains("-y-")
                || filename.Contains("-Y-")
                || filename.Contains("_y-")
                || filename.Contains("-y_")
                || filename.Contains("_Y-")
                || filename.Contains("-Y_"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// This method analyses the filename passed as parameter
        /// It verifies the known resolution, then add them to the ComboBox, check the correct radio button and selected the correct element in the 
        /// Combobox
        /// </summary>
        /// <param name="filename"></param>
        private void AnalyzeFilename(string filename)
        {

            //First see if the imported sequence contains Luma data only
            isLuma = ContainsLumaDataOnly(filename);

            //reset values
            width = height = 0;

            // The keyword tests run in order and the first hit wins, so names that contain shorter
            // names come first: subqcif before qcif, qcif+ before qcif, 2cif, 4cif, 9cif and 16cif
            // before cif, and qsif and 4sif before sif. Only all-lower and all-upper spellings are
            // checked, so Qcif matches nothing here. The CIF branches only set CIF_selector and
            // fall through to the code after the chain.
            if (filename.Contains("subqcif") || filename.Contains("sub-qcif") || filename.Contains("sqcif") || filename.Contains("SUBQCIF") || filename.Contains("SUB-QCIF") || filename.Contains("SQCIF"))
            {
                CIF_selector = 0;
            }
            else if (filename.Contains("qsif") || filename.Contains("QSIF"))
            {
                CIF_selector = 1;
            }
            else if (filename.Contains("qcif+") || filename.Contains("qcif_plus") || filename.Contains("QCIF+") || filename.Contains("QCIF_plus"))
            {
                // The selector is the table index, not the order of the tests: qcif+ maps to entry
                // 3 and plain qcif, tested next, to entry 2.
                CIF_selector = 3;
            }
            else if (filename.Contains("qcif") || filename.Contains("QCIF"))
            {
                CIF_selector = 2;
            }
            else if (filename.Contains("2cif") || filename.Contains("2CIF"))
            {
                CIF_selector = 6;
            }
            else if (filename.Contains("dcif") || filename.Contains("DCIF"))
            {
                CIF_selector = 7;
            }
            else if (filename.Contains("4sif") || filename.Contains("4SIF"))
            {
                CIF_selector = 8;
            }
            else if (filename.Contains("4cif") || filename.Contains("4CIF"))
            {
                CIF_selector = 9;
            }
            else if (filename.Contains("9cif") || filename.Contains("9CIF"))
            {
                CIF_selector = 10;
            }
            else if (filename.Contains("16cif") || filename.Contains("16CIF"))
            {
                CIF_selector = 11;
            }
            else if (filename.Contains("sif") || filename.Contains("SIF"))
            {
                // Reached only when no longer name containing sif has matched, so foo_sif.yuv
                // selects SIF(525), entry 4.
                CIF_selector = 4;
            }
            else if (filename.Contains("cif") || filename.Contains("CIF"))
            {
                CIF_selector = 5;
            }
            else if (filename.Contains("WVGA") || filename.Contains("wvga"))
            {
                // The non-CIF keywords are tried only when no CIF keyword matched. Each one sets
                // its family's selector, lets the Show method fill the controls, and returns so
                // the CIF code after the chain is skipped.
                _16_9_selector = 0;
                Show16_9Resolution();
                return;
            }
            else if (filename.Contains("720p") || filename.Contains("HD 720"))
            {
                _16_9_selector = 1;
                Show16_9Resolution();
                return;
            }
            else if (filename.Contains("1080p") || filename.Contains("HD 1080"))
            {
                _16_9_selector = 2;
                Show16_9Resolution();
                return;
            }
            else if (filename.Contains("CGA") || filename.Contains("cga"))
            {
                _16_10_selector = 0;
                Show16_10Resolution();
                return;
            }
            else if (filename.Contains("WSXGA+") || filename.Contains("WSXGA_plus") || filename.Contains("wsxga_plus"))
            {
                // WSXGA+ is tested here, before the SXGA+ and SXGA tests further down, because it
                // contains both of them.
                _16_10_selector = 1;
                Show16_10Resolution();
                return;
            }
            else if (filename.Contains("WUXGA") || filename.Contains("wuxga"))
            {
                _16_10_selector = 2;
                Show16_10Resolution();
                return;
            }
            else if (filename.Contains("WQXGA") || filename.Contains("wqxga"))
            {
                _16_10_selector = 3;
                Show16_10Resolution();
                return;
            }
            else if (filename.Contains("NTSC") || filename.Contains("ntsc"))
            {
                _3_2_selector = 0;
                Show3_2Resolution();
                return;
            }
            else if (filename.Contains("QSXGA") || filename.Contains("qsxga"))
            {
                // QSXGA must come before SXGA+ and SXGA because it contains SXGA. SXGA+ must also
                // precede SXGA, and it goes to the 4:3 table at entry 5 rather than to 5:4.
                _5_4_selector = 1;
                Show5_4Resolution();
                return;
            }
            else if (filename.Contains("SXGA+") || filename.Contains("SXGA_plus") || filename.Contains("sxga_plus"))
            {
                _4_3_selector = 5;
                Show4_3Resolution();
                return;
            }
            else if (filename.Contains("SXGA") || filename.Contains("sxga"))
            {
                _5_4_selector = 0;
                Show5_4Resolution();
                return;
            }
            else if (filename.Contains("QVGA") || filename.Contains("qvga"))
            {
                _4_3_selector = 0;
                Show4_3Resolution();
                return;
            }
            else if (filename.Contains("PAL") || filename.Contains("pal"))
            {
                _4_3_selector = 2;
                Show4_3Resolution();
                return;
            }
            else if (filename.Contains("SVGA") || filename.Contains("svga"))
            {
                _4_3_selector = 3;
                Show4_3Resolution();
                return;
            }
            else if (filename.Contains("UXGA") || filename.Contains("uxga"))
            {
                _4_3_selector = 6;
                Show4_3Resolution();
                return;
            }
            else if (filename.Contains("QXGA") || filename.Contains("qxga"))
            {
                _4_3_selector = 7;
                Show4_3Resolution();
                return;
            }
            else if (filename.Contains("VGA") || filename.Contains("vga"))
            {
                // VGA and XGA are tested last because QVGA, SVGA, WVGA, UXGA, QXGA, WUXGA, WQXGA
                // and SXGA all contain one of them, and earlier branches have already claimed
                // those.
                _4_3_selector = 1;
                Show4_3Resolution();
                return;
            }
            else if (filename.Contains("XGA") || filename.Contains("xga"))
            {
                _4_3_selector = 4;
                Show4_3Resolution();
                return;
            }
            else
            {
                //check if we can infer the width and heigth ourselves
                for (int i = 0; i < filename.Length; i++)
                {
                    // Tries each lower-case x in turn and reads the digit runs directly before and
                    // after it. For example, in seq_1920x1080_60.yuv the x at index 8 gives width
                    // 1920 and height 1080, and the scan stops there.
                    if (filename[i] == 'x')
                    {
                        //first search the width
                        int j = i - 1;
                        // The loop body is empty: j walks left over digits and stops one position
                        // before the number, or at -1 at the start of the string.
                        for (; j >= 0 && Char.IsDigit(filename[j]); j--) ; //finding the number.
                        if (i != j)
                        {
                            // Substring(j + 1, i - j - 1) takes exactly the digits between j and
                            // the x.
                            string str_width = filename.Substring(j + 1, i - j - 1);
                            // No digits before the x leaves an empty string, so int.Parse throws
                            // FormatException; a run too long for int throws OverflowException.
                            // Either one moves the scan on to the next x.
                            try
                            {
                                width = int.Parse(str_width);
                            }
                            catch (Exception)
                            {
                                //not a real number
                                continue;
                            }

                            //search the height
                            j = i + 1;
                            // Mirror of the width scan: j ends on the first non-digit after the x,
                            // or at the string's length.
                            for (; j < filename.Length && Char.IsDigit(filename[j]); j++) ; //finding the number.
                            if (i != j)
                            {
                                string str_height = filename.Substring(i + 1, j - i - 1);
                                try 
                                {
                                    // The same failure rules as for the width apply; a width that
                                    // was already parsed stays in the field when the height fails.
                                    height = int.Parse(str_height);
                                }
                                catch (Exception)
                                {
                                    //not a real number
                                    continue;
                                }

                                //if width and height are not 0, everything is ok, break everything
                                if (height != 0 && width != 0)
                                {
                                    // Only a pair with both sides nonzero ends the scan. Otherwise
                                    // the scan goes on, and when it finds nothing, width and
                                    // height keep whatever the last attempt parsed.
                                    break;
                                }
                            }
                        }
                    }
                }

                //set the values onscreen
                WidthTextBox.Text = width.ToString();
                // Shown now even when zero. The table searches below replace these values with the
                // preset's own values when a preset matches.
                HeightTextBox.Text = height.ToString();

                //check all the width, height
                for (int i = 0; i < CIF_Height.Length; i++)
                {
                    // Checks for an exact match against each table in turn: CIF, 16:9, 16:10, 3:2,
                    // 5:4, then 4:3. The first match picks the family and the index; for example,
                    // 352x288 finds CIF entry 5.
                    if (width == CIF_Width[i] && height == CIF_Height[i])
                    {
                        CIF_selector = i;

                        //everything is set, quit everything
                        radioButtonCIF.IsChecked = true;

                        // The radio button is checked before the combo box is filled, so whatever
                        // the button's Checked handling loads is then replaced by the matched
                        // preset.
                        ResolutionComboBox.ItemsSource = CIF_Names;
                        ResolutionComboBox.Text = CIF_Names[CIF_selector];

                        WidthTextBox.Text = CIF_Width[CIF_selector].ToString();
                        HeightTextBox.Text = CIF_Height[CIF_selector].ToString();

                        return;
                    }
                }

                for (int i = 0; i < _16_9_Height.Length; i++)
                {
                    if (width == _16_9_Width[i] && height == _16_9_Height[i])
                    {
                        _16_9_selector = i;

                        //everything is set, quit everything
                        radioButtonOther.IsChecked = true;
                        // Setting SelectedIndex fires ratioBox_SelectionChanged, which loads the
                        // 16:9 list at entry 0. The lines after it then select the matched entry,
                        // so this order must be kept here and in every branch like it.
                        ratioBox.SelectedIndex = 4;

                        ResolutionComboBox.ItemsSource = _16_9_Names;
                        ResolutionComboBox.Text = _16_9_Names[_16_9_selector];

                        WidthTextBox.Text = _16_9_Width[_16_9_selector].ToString();
                        HeightTextBox.Text = _16_9_Height[_16_9_selector].ToString();

                        return;
                    }
                }

                for (int i = 0; i < _16_10_Height.Length; i++)
                {
                    if (width == _16_10_Width[i] && height == _16_10_Height[i])
                    {
                        _16_10_selector = i;

                        //everything is set, quit everything
                        radioButtonOther.IsChecked = true;
                        // 3 is 16:10 in the ratios array.
                        ratioBox.SelectedIndex = 3;

                        ResolutionComboBox.ItemsSource = _16_10_Names;
                        ResolutionComboBox.Text = _16_10_Names[_16_10_selector];

                        WidthTextBox.Text = _16_10_Width[_16_10_selector].ToString();
                        HeightTextBox.Text = _16_10_Height[_16_10_selector].ToString();

                        return;
                    }
                }

                for (int i = 0; i < _3_2_Height.Length; i++)
                {
                    if (width == _3_2_Width[i] && height == _3_2_Height[i])
                    {
                        _3_2_selector = i;

                        //everything is set, quit everything
                        radioButtonOther.IsChecked = true;
                        // 2 is 3:2 in the ratios array.
                        ratioBox.SelectedIndex = 2;

                        ResolutionComboBox.ItemsSource = _3_2_Names;
                        ResolutionComboBox.Text = _3_2_Names[_3_2_selector];

                        WidthTextBox.Text = _3_2_Width[_3_2_selector].ToString();
                        HeightTextBox.Text = _3_2_Height[_3_2_selector].ToString();

                        return;
                    }
                }

                for (int i = 0; i < _5_4_Height.Length; i++)
                {
                    if (width == _5_4_Width[i] && height == _5_4_Height[i])
                    {
                        _5_4_selector = i;

                        //everything is set, quit everything
                        radioButtonOther.IsChecked = true;
                        // 0 is 5:4 in the ratios array.
                        ratioBox.SelectedIndex = 0;

                        ResolutionComboBox.ItemsSource = _5_4_Names;
                        ResolutionComboBox.Text = _5_4_Names[_5_4_selector];

                        WidthTextBox.Text = _5_4_Width[_5_4_selector].ToString();
                        HeightTextBox.Text = _5_4_Height[_5_4_selector].ToString();

                        return;
                    }
                }

                for (int i = 0; i < _4_3_Height.Length; i++)
                {
                    if (width == _4_3_Width[i] && height == _4_3_Height[i])
                    {
                        _4_3_selector = i;

                        //everything is set, quit everything
                        radioButtonOther.IsChecked = true;
                        // 1 is 4:3 in the ratios array.
                        ratioBox.SelectedIndex = 1;

                        ResolutionComboBox.ItemsSource = _4_3_Names;
                        ResolutionComboBox.Text = _4_3_Names[_4_3_selector];

                        WidthTextBox.Text = _4_3_Width[_4_3_selector].ToString();
                        HeightTextBox.Text = _4_3_Height[_4_3_selector].ToString();

                        return;
                    }
                }


                //if everything was not correctly set, then only update width and height with the default values
                radioButtonOther.IsChecked = true;
                // Clears the ratio text and empties the preset list, so no preset appears to be
                // chosen. The text boxes keep the parsed numbers, possibly 0, for the user to
                // correct before accepting.
                ratioBox.Text = "";
                ResolutionComboBox.ItemsSource = null;
                WidthTextBox.Text = width.ToString();
                HeightTextBox.Text = height.ToString();

                MessageBox.Show("No matching resolution found!", "Failed",
                         MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Reached only from the CIF keyword branches, which set CIF_selector without
            // returning.
            radioButtonCIF.IsChecked = true;

            ResolutionComboBox.ItemsSource = CIF_Names;
            // Text selects the entry whose display string equals the preset name, so the combo box
            // shows the chosen preset.
            ResolutionComboBox.Text = CIF_Names[CIF_selector];

            WidthTextBox.Text = CIF_Width[CIF_selector].ToString();
            HeightTextBox.Text = CIF_Height[CIF_selector].ToString();
        }

        //show the selected 16:9 resolution
        private void Show16_9Resolution()
        {
            radioButtonOther.IsChecked = true;
            // SelectedIndex 4 (16:9) runs ratioBox_SelectionChanged, which loads entry 0 first;
            // the next lines then move to _16_9_selector.
            ratioBox.SelectedIndex = 4;

            ResolutionComboBox.ItemsSource = _16_9_Names;
            ResolutionComboBox.Text = _16_9_Names[_16_9_selector];

            WidthTextBox.Text = _16_9_Width[_16_9_selector].ToString();
            HeightTextBox.Text = _16_9_Height[_16_9_selector].ToString();
        }

        //show the selected 16:10 resolution
        private void Show16_10Resolution()
        {
            radioButtonOther.IsChecked = true;
            // Index 3 is 16:10; this replaces the first-entry defaults set by
            // ratioBox_SelectionChanged in the same way.
            ratioBox.SelectedIndex = 3;

            ResolutionComboBox.ItemsSource = _16_10_Names;
            ResolutionComboBox.Text = _16_10_Names[_16_10_selector];

            WidthTextBox.Text = _16_10_Width[_16_10_selector].ToString();
            HeightTextBox.Text = _16_10_Height[_16_10_selector].ToString();
        }

        //show the selected 3:2 resolution
        private void Show3_2Resolution()
        {
            radioButtonOther.IsChecked = true;
            // Index 2 is 3:2; the only entry is NTSC, so the handler's default and the selected
            // entry coincide.
            ratioBox.SelectedIndex = 2;

            ResolutionComboBox.ItemsSource = _3_2_Names;
            ResolutionComboBox.Text = _3_2_Names[_3_2_selector];

            WidthTextBox.Text = _3_2_Width[_3_2_selector].ToString();
            HeightTextBox.Text = _3_2_Height[_3_2_selector].ToString();
        }

        //show the selected 5:4 resolution
        private void Show5_4Resolution()
        {
            radioButtonOther.IsChecked = true;
            // Index 0 is 5:4.
            ratioBox.SelectedIndex = 0;

            ResolutionComboBox.ItemsSource = _5_4_Names;
            ResolutionComboBox.Text = _5_4_Names[_5_4_selector];

            WidthTextBox.Text = _5_4_Width[_5_4_selector].ToString();
            HeightTextBox.Text = _5_4_Height[_5_4_selector].ToString();
        }

        //show the selected 4:3 resolution
        private void Show4_3Resolution()
        {
            radioButtonOther.IsChecked = true;
            // Index 1 is 4:3.
            ratioBox.SelectedIndex = 1;

            ResolutionComboBox.ItemsSource = _4_3_Names;
            ResolutionComboBox.Text = _4_3_Names[_4_3_selector];

            WidthTextBox.Text = _4_3_Width[_4_3_selector].ToString();
            HeightTextBox.Text = _4_3_Height[_4_3_selector].ToString();
        }

        /// <summary>
        /// Any parse failure (an empty, non-numeric or out-of-range value) or a zero side lands in
        /// the catch. The window then stays open, and width may already hold the new value if only
        /// the height failed. Only input that passes both checks sets DialogResult and closes the
        /// window.
        /// </summary>
        private void acceptButton_Click(object sender, RoutedEventArgs e)
        {
            //just to see if user had enter correct width and height
            try
            {
                this.width = Int32.Parse(WidthTextBox.Text);
                this.height = Int32.Parse(HeightTextBox.Text);

                // Throwing here sends a zero side to the same warning as unparsable text.
                if (width == 0 || height == 0)
                    throw new Exception(); //goes to catch
            }
            catch (Exception)
            {
                MessageBox.Show("Please specify the dimension of the sequence!", "Invalid parameter",
                         MessageBoxButton.OK, MessageBoxImage.Warning);

                // Returning without setting DialogResult keeps the dialog open for correction.
                return;
            }

            //return values
            this.DialogResult = true;
            //close
            this.Close();
        }

        /// <summary>
        /// Resets to the first CIF preset (SQCIF, 128x96) and hides the ratio controls, since CIF
        /// has no ratio choice.
        /// </summary>
        private void radioButtonCIF_Checked(object sender, RoutedEventArgs e)
        {
            // Setting ItemsSource to null first forces a rebind even when CIF_Names was already
            // the source.
            ResolutionComboBox.ItemsSource = null;
            ResolutionComboBox.ItemsSource = CIF_Names;
            ResolutionComboBox.Text = CIF_Names[0];

            WidthTextBox.Text = CIF_Width[0].ToString();
            HeightTextBox.Text = CIF_Height[0].ToString();

            //no need for this stuff
            CreateRatioLabel(false);
            CreateRatioCombobox(false);
        }

        private void radioButtonOther_Checked(object sender, RoutedEventArgs e)
        {

            //update values in ComboBox
            ratioBox.ItemsSource = null;
            ratioBox.ItemsSource = ratios;
            // Sets ratioBox to 5:4 as the starting ratio.
            ratioBox.Text = ratios[0];

            // Makes the ratio controls visible; these calls are also what give the label and combo
            // box their text, size and position.
            CreateRatioLabel(true);
            CreateRatioCombobox(true);

            //No selection change event is triggered, normal !  
        }


        /// <summary>
        /// index is used directly on the parallel arrays, so it expects ItemsSource to be one of
        /// the Names arrays by reference and SelectedIndex to be within that array. A null source,
        /// or any other source, matches no branch and changes nothing.
        /// </summary>
        private void ResolutionComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //The user selected another element : change the value of width and height to the correct one according to the matching list
            int index = ResolutionComboBox.SelectedIndex;

            if (ResolutionComboBox.ItemsSource == CIF_Names)
            {
                WidthTextBox.Text = CIF_Width[index].ToString();
                HeightTextBox.Text = CIF_Height[index].ToString();

                return;
            }
           

            if (ResolutionComboBox.ItemsSource == _16_9_Names)
            {
                WidthTextBox.Text = _16_9_Width[index].ToString();
                HeightTextBox.Text = _16_9_Height[index].ToString();

                return;
            }


            if (ResolutionComboBox.ItemsSource == _16_10_Names)
            {
                WidthTextBox.Text = _16_10_Width[index].ToString();
                HeightTextBox.Text = _16_10_Height[index].ToString();

                return;
            }


            if (ResolutionComboBox.ItemsSource == _3_2_Names)
            {
                WidthTextBox.Text = _3_2_Width[index].ToString();
                HeightTextBox.Text = _3_2_Height[index].ToString();

                return;
            }


            if (ResolutionComboBox.ItemsSource == _5_4_Names)
            {
                WidthTextBox.Text = _5_4_Width[index].ToString();
                HeightTextBox.Text = _5_4_Height[index].ToString();

                return;
            }


            if (ResolutionComboBox.ItemsSource == _4_3_Names)
            {
                WidthTextBox.Text = _4_3_Width[index].ToString();
                HeightTextBox.Text = _4_3_Height[index].ToString();

                return;
            }
        }

        /// <summary>
        /// Maps the ratio index to a family and loads that family's first preset: 0 gives SXGA
        /// 1280x1024, 1 QVGA 320x240, 2 NTSC 720x480, 3 CGA 320x200 and 4 WVGA 854x480. Any other
        /// index, such as -1, changes nothing.
        /// </summary>
        private void ratioBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ratioBox.SelectedIndex == 0)
            {
                ResolutionComboBox.ItemsSource = null;
                ResolutionComboBox.ItemsSource = _5_4_Names;
                ResolutionComboBox.Text = _5_4_Names[0];

                WidthTextBox.Text = _5_4_Width[0].ToString();
                HeightTextBox.Text = _5_4_Height[0].ToString();

                return;
            }

            if (ratioBox.SelectedIndex == 1)
            {
                ResolutionComboBox.ItemsSource = null;
                ResolutionComboBox.ItemsSource = _4_3_Names;
                ResolutionComboBox.Text = _4_3_Names[0];

                WidthTextBox.Text = _4_3_Width[0].ToString();
                HeightTextBox.Text = _4_3_Height[0].ToString();

                return;
            }

            if (ratioBox.SelectedIndex == 2)
            {
                ResolutionComboBox.ItemsSource = null;
                ResolutionComboBox.ItemsSource = _3_2_Names;
                ResolutionComboBox.Text = _3_2_Names[0];

                WidthTextBox.Text = _3_2_Width[0].ToString();
                HeightTextBox.Text = _3_2_Height[0].ToString();

                return;
            }

            if (ratioBox.SelectedIndex == 3)
            {
                ResolutionComboBox.ItemsSource = null;
                ResolutionComboBox.ItemsSource = _16_10_Names;
                ResolutionComboBox.Text = _16_10_Names[0];

                WidthTextBox.Text = _16_10_Width[0].ToString();
                HeightTextBox.Text = _16_10_Height[0].ToString();

                return;
            }

            if (ratioBox.SelectedIndex == 4)
            {
                ResolutionComboBox.ItemsSource = null;
                ResolutionComboBox.ItemsSource = _16_9_Names;
                ResolutionComboBox.Text = _16_9_Names[0];

                WidthTextBox.Text = _16_9_Width[0].ToString();
                HeightTextBox.Text = _16_9_Height[0].ToString();

                return;
            }
        }

        #region properties getters

        /// <summary>
        /// Read by the caller after the dialog closes; it holds the last parsed value, which is the
        /// accepted size only when DialogResult is true.
        /// </summary>
        public int SeqWidth
        {
            get
            {
                return this.width;
            }
        }

        public int SeqHeight
        {
            get
            {
                return this.height;
            }
        }
        #endregion
    }
}
