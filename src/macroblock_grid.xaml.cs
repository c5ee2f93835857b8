/*
 * A Canvas that draws overlays of pixel cells on a grid of GridWidth by GridHeight units. Each
 * Draw method renders into a fresh DrawingVisual, appends it to visual_Elements, and registers it
 * as a visual child. The overridden VisualChildrenCount and GetVisualChild expose that list to
 * WPF, so later overlays are painted over earlier ones. Memory-access and defect files are read by
 * parseCSV, and Remove_MacroBlock_Grid drops every overlay at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.IO;
using Xceed.Wpf.Toolkit;

namespace TorriNia
{
    /// <summary>
    /// Interaction logic for macroblock_grid.xaml
    /// </summary>
    public partial class Macroblock_Grid : System.Windows.Controls.Canvas
    {
        /// <summary>
        /// Sets the drawing order for the overrides below: index 0 is painted first and the last
        /// entry is on top.
        /// </summary>
        private List<System.Windows.Media.Visual> visual_Elements = new List<System.Windows.Media.Visual>(); //Used to store elements for reference later
        /// <summary>
        /// Holds only the most recent visual. Each draw method replaces it, and earlier visuals
        /// stay reachable through visual_Elements.
        /// </summary>
        private System.Windows.Media.DrawingVisual mbVisual;

        private int gridWidth;
        private int gridHeight;

        /// <summary>
        /// Holds the rows from the last parsed file, kept after drawing and overwritten on each
        /// call.
        /// </summary>
        private List<string[]> memAcc;
        private List<string[]> defMap;

        /// <summary>
        /// The size sets the bounds that every draw method uses, one unit per cell.
        /// </summary>
        public Macroblock_Grid(int width, int height)
        {
            InitializeComponent();

            GridWidth = width;
            GridHeight = height;
        }

        public int GridWidth
        {
            get{ return gridWidth; }
            set{ gridWidth= value; }
        }

        public int GridHeight
        {
            get{ return gridHeight; }
            set{ gridHeight = value; }
        }

        /// <summary>
        /// Each line becomes one row split at commas, with no quote handling, so "3,4" yields
        /// ["3","4"] and an empty line yields a single empty field. On any read error the message
        /// is shown and the rows read so far are returned, possibly none, so callers never see the
        /// exception.
        /// </summary>
        public List<string[]> parseCSV(string path)
        {
            List<string[]> parsedData = new List<string[]>();

            try
            {
                using(StreamReader readFile = new StreamReader(path))
                {
                    string line;
                    while ((line = readFile.ReadLine()) != null)
                    {
                        string[] row = line.Split(',');
                        parsedData.Add(row);
                    }
                }
            }
            catch(Exception exc)
            {
                Xceed.Wpf.Toolkit.MessageBox.Show(exc.Message);
            }

            return parsedData;
        }

        /// <summary>
        /// Shows one message box per row, with the fields joined by spaces.
        /// </summary>
        private void printCSV(List<string[]> data)
        {
            for(int i = 0;i < data.Count;i++)
            {
                string line = "";
                foreach(string elem in data[i])
                {
                    line += " " + elem;
                }
                Xceed.Wpf.Toolkit.MessageBox.Show(line);
            }
        }

        /// <summary>
        /// Expects one line per cell in row-major order: cell (w, h) is line h * GridWidth + w.
        /// With GridWidth 4, the sixth line (index 5) colours cell w = 1, h = 1. The loop guards
        /// stop at the end of the file, so a short file leaves the remaining cells undrawn and
        /// extra lines are ignored.
        /// </summary>
        public void Draw_Memory_Accesses(string filename)
        {
            // Writes the file name and grid size to the console.
            Console.WriteLine(filename);
            Console.WriteLine(GridWidth);
            Console.WriteLine(GridHeight);

            mbVisual = new System.Windows.Media.DrawingVisual();

            using (DrawingContext mbContext = this.mbVisual.RenderOpen())
            {
                memAcc = parseCSV(filename);

                // Draw only the pixels that the file has lines for.
                for(int h=0;h<GridHeight && (h * GridWidth) < memAcc.Count;h++)
                {
                    for(int w=0;w<GridWidth && (h * GridWidth) + w < memAcc.Count;w++)
                    {
                        string elem = "";
                        // Fields are joined with a leading space, which Convert.ToInt32 accepts as
                        // surrounding whitespace. A line with more than one field, or an empty
                        // line, gives a string it rejects with FormatException, raised here
                        // outside parseCSV's handler, so each line must hold exactly one integer.
                        foreach (string str in memAcc[(h * GridWidth) + w]) 
                        {
                            elem += " " + str;
                        }
                        int numAcc = Convert.ToInt32(elem);

                        // Counts map to bands: below 10 dark green, 10 to 19 green, 20 to 29 light
                        // green, 30 to 39 red, and 40 or more dark red; negative counts fall in
                        // the first band. Each cell is a 1×1 rectangle at 25% opacity so layers
                        // beneath stay visible; a count of 25, for example, paints light green.
                        if(numAcc < 10)
                        {
                            SolidColorBrush myBrush1 = new SolidColorBrush(Colors.DarkGreen);
                            myBrush1.Opacity = 0.25;

                            mbContext.DrawRectangle(myBrush1,   // Fill
                                                    null,       // Border
                                                    new Rect(w, h, 1, 1));
                        }
                        else if (numAcc < 20)
                        {
                            SolidColorBrush myBrush1 = new SolidColorBrush(Colors.Green);
                            myBrush1.Opacity = 0.25;

                            mbContext.DrawRectangle(myBrush1,   // Fill
                                                    null,       // Border
                                                    new Rect(w, h, 1, 1));
                        }
                        else if (numAcc < 30)
                        {
                            SolidColorBrush myBrush1 = new SolidColorBrush(Colors.LightGreen);
                            myBrush1.Opacity = 0.25;

                            mbContext.DrawRectangle(myBrush1,   // Fill
                                                    null,       // Border
                                                    new Rect(w, h, 1, 1));
                        }
                        else if (numAcc < 40)
                        {
                            SolidColorBrush myBrush1 = new SolidColorBrush(Colors.Red);
                            myBrush1.Opacity = 0.25;

                            mbContext.DrawRectangle(myBrush1,   // Fill
                                                    null,       // Border
                                                    new Rect(w, h, 1, 1));
                        }
                        else
                        {
                            SolidColorBrush myBrush1 = new SolidColorBrush(Colors.DarkRed);
                            myBrush1.Opacity = 0.25;

                            mbContext.DrawRectangle(myBrush1,   // Fill
                                                    null,       // Border
                                                    new Rect(w, h, 1, 1));
                        }
                    }
                }
            }

            visual_Elements.Add(mbVisual);
            this.AddVisualChild(mbVisual);
        }

        /// <summary>
        /// Stores the parsed rows in defMap, shows each one through printCSV, then adds the visual
        /// as the other draw methods do.
        /// </summary>
        public void Draw_Defect_Map(string filename)
        {
            Console.WriteLine(filename);
            Console.WriteLine(GridWidth);
            Console.WriteLine(GridHeight);

            mbVisual = new System.Windows.Media.DrawingVisual();

            using (DrawingContext mbContext = this.mbVisual.RenderOpen())
            {
                defMap = parseCSV(filename);
                printCSV(defMap);
            }

            visual_Elements.Add(mbVisual);
            this.AddVisualChild(mbVisual);
        }

        /// <summary>
        /// Fills the block of size_x by size_y cells whose top-left corner is (offset_x, offset_y)
        /// in translucent red. Zero or negative sizes draw nothing, and the block is not limited to
        /// the grid bounds.
        /// </summary>
        public void Draw_Memory_Accesses_Offset(int offset_x, int offset_y, int size_x, int size_y)
        {
            mbVisual = new System.Windows.Media.DrawingVisual();

            using (DrawingContext mbContext = this.mbVisual.RenderOpen())
            {
                for(int w=offset_x;w<offset_x+size_x;w++)
                {
                    for(int h=offset_y;h<offset_y+size_y;h++)
                    {
                        SolidColorBrush myBrush1 = new SolidColorBrush(Colors.Red);
                        myBrush1.Opacity = 0.25;

                        mbContext.DrawRectangle(myBrush1,   // Fill
                                                null,       // Border
                                                new Rect(w, h, 1, 1));
                    }
                } 
            }

            visual_Elements.Add(mbVisual);
            this.AddVisualChild(mbVisual);
        }

        public void Draw_Stuff()
        {

        }

        /// <summary>
        /// Draws a line after every 64th pixel in each direction, at 64(k+1) − 0.5, the centre of
        /// each block's last pixel, so the one-unit pen covers exactly one pixel. With GridWidth
        /// 200 the vertical lines fall at 63.5, 127.5 and 191.5; 255.5 fails the check and is
        /// skipped.
        /// </summary>
        public void Draw_MacroBlock_Grid_64x64()
        {
            mbVisual = new System.Windows.Media.DrawingVisual();

            using (DrawingContext mbContext = this.mbVisual.RenderOpen()){
                for (int heightPixel = 0; heightPixel < GridHeight; heightPixel += 64)
                {
                    for (int widthPixel = 0; widthPixel < GridWidth; widthPixel += 64)
                    {
                        // Lines past the far edge are skipped, but a size that is an exact
                        // multiple of 64 still gets a line on its final pixel, for example 127.5
                        // when GridHeight is 128.
                        double y = heightPixel + 0.5 + 63;
                        double x = widthPixel + 0.5 + 63;

                        //Just checking for size pixels
                        if (y < GridHeight)
                        {
                            mbContext.DrawLine(new Pen(Brushes.Red, 1), new System.Windows.Point(0, y), new System.Windows.Point(GridWidth, y));
                        }

                        if (x < GridWidth)
                        {
                            mbContext.DrawLine(new Pen(Brushes.Red, 1), new System.Windows.Point(x, 0), new System.Windows.Point(x, GridHeight));
                        }
                    }
                }
            }

            visual_Elements.Add(mbVisual);
            this.AddVisualChild(mbVisual);
        }

        /// <summary>
        /// Same layout as the 64×64 grid, with a 32-pixel step and blue lines at 31.5, 63.5 and so
        /// on.
        /// </summary>
        public void Draw_MacroBlock_Grid_32x32()
        {
            mbVisual = new System.Windows.Media.DrawingVisual();

            using (DrawingContext mbContext = this.mbVisual.RenderOpen())
            {
                for (int heightPixel = 0; heightPixel < GridHeight; heightPixel += 32)
                {
                    for (int widthPixel = 0; widthPixel < GridWidth; widthPixel += 32)
                    {
                        double y = heightPixel + 0.5 + 31;
                        double x = widthPixel + 0.5 + 31;

                        //Just checking for size pixels
                        if (y < GridHeight)
                        {
                            mbContext.DrawLine(new Pen(Brushes.Blue, 1), new System.Windows.Point(0, y), new System.Windows.Point(GridWidth, y));
                        }

                        if (x < GridWidth)
                        {
                            mbContext.DrawLine(new Pen(Brushes.Blue, 1), new System.Windows.Point(x, 0), new System.Windows.Point(x, GridHeight));
                        }
                    }
                }
            }

            visual_Elements.Add(mbVisual);
            this.AddVisualChild(mbVisual);
        }

        /// <summary>
        /// Same layout with a 16-pixel step and black lines at 15.5, 31.5 and so on. Drawn after a
        /// coarser grid, it lies on top and covers the shared lines.
        /// </summary>
        public void Draw_MacroBlock_Grid_16x16()
        {
            mbVisual = new System.Windows.Media.DrawingVisual();

            using (DrawingContext mbContext = this.mbVisual.RenderOpen())
            {
                for (int heightPixel = 0; heightPixel < GridHeight; heightPixel += 16)
                {
                    for (int widthPixel = 0; widthPixel < GridWidth; widthPixel += 16)
                    {
                        double y = heightPixel + 0.5 + 15;
                        double x = widthPixel + 0.5 + 15;

                        //Just checking for size pixels
                        if (y < GridHeight)
                        {
                            mbContext.DrawLine(new Pen(Brushes.Black, 1), new System.Windows.Point(0, y), new System.Windows.Point(GridWidth, y));
                        }

                        if (x < GridWidth)
                        {
                            mbContext.DrawLine(new Pen(Brushes.Black, 1), new System.Windows.Point(x, 0), new System.Windows.Point(x, GridHeight));
                        }
                    }
                }
            }

            visual_Elements.Add(mbVisual);
            this.AddVisualChild(mbVisual);
        }

        /// <summary>
        /// Removes every overlay, including memory-access and defect visuals, not just grid lines.
        /// Each visual is detached before the list is cleared, so afterwards the tree and the count
        /// agree at zero.
        /// </summary>
        public void Remove_MacroBlock_Grid()
        {
            this.visual_Elements.ForEach(v => this.RemoveVisualChild(v));
            this.visual_Elements.Clear();
        }

        #region Overriden Methods
        /// <summary>
        /// Reports only the stored DrawingVisuals, so WPF enumerates these for rendering and hit
        /// testing instead of the Canvas's Children collection.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return this.visual_Elements.Count; }
        }

        /// <summary>
        /// Out-of-range indexes throw, as WPF expects of this override.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= this.visual_Elements.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return this.visual_Elements[index];
        }
        #endregion
    }
}
