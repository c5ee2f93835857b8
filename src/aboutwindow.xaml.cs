/*
 * Shows a static about dialog: once the XAML components are built, the constructor fills three
 * labels with team, library license and citation text, and any mouse click or key press on the
 * window closes it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TorriNia
{
    /// <summary>
    /// Logique d'interaction pour AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            // Must run before the assignments below, because authors, libraries and citation are
            // named elements created from the XAML and are null until this call.
            InitializeComponent();

            //show current given information (app name, current version,...)
            this.authors.Content = "Team:\n" +
                           "Dr.-Ing. Alex Miller\n" +
                           "M.Sc. Sam Carter\n" +
                           "Chris Weber\n" +
                          "Prof. Dr.-Ing. Pat Baker";
            this.libraries.Content = "Libraries (License):\n" +
                                        "-Fluent Ribbon Control Suite (MIT)\n" +
                                        "-OxyPlot (MIT)\n" +
                                        "-Extended WPF Toolkit™\n Community Edition (Ms-PL)\n" +
                                        "Buttons: VS2012 Image Library";
            this.citation.Content = "In case of usage, please refer to our corresponding DAC 2015 publication:\n" +
                                      "Alex Miller, Sam Carter, Chris Weber, and Pat Baker,\n" +
                                      "\"EnAAM: Energy-Efficient Anti-Aging for On-Chip Video Memories.\"\n" +
                                      "ACM/EDAC/IEEE 52nd Design Automation Conference (DAC), San Francisco, CA, USA, June 8-12, 2015.";

        }

        /// <summary>
        /// Both handlers close the window on any input, without checking which mouse button or key
        /// was used.
        /// </summary>
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.Close(); //close window via mousedown event
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            this.Close(); //close window via keydown event
        }
    }
}
