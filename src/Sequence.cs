using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Drawing.Imaging;



namespace TorriNia
{
    public class Sequence : IDisposable
    {
        private const int NUMFRAMESINMEM = 10; // Number of frames loaded into memory at the same time

        private string filename; // name of the file
        private int width; // width of the frame
        private int height; // height of the frame

        private int ysize; // width * height
        private int chromasize; // chromasize =  width * height / 4 since 420
        private int totalFrames; // total number of frames in the file
        private bool needRedraw = false; // if set "true" then re-draw the bitmap
        private int currentFrame = 0; // set the current displayed frame number

        private float zoomfactor = 1.0f; // zoom factor, display size for yuvImage after being zoomed
        private Bitmap bmp; // the current frame image at its original size
        private Bitmap zoomedBmp; // the purpose of this bitmap is to store the bmp with zoom result in, and that's it. There are two bitmaps because it gets confusing if we have one bitmap, we don't know which is the zoomed and which is not
        private bool showY = true; // if set "true" then show luminance
        private bool showU = true; // if set "true" then show U
        private bool showV = true; // if set "true" then show V

        private int firstFrameInMem; // first frame in memory
        private byte[] data; // raw data for the frames currently held in memory
        private byte[] framedata_lum; // the data for entire frame for luminance
        private byte[] framedata_u; // the data for entire frame for U
        private byte[] framedata_v; // the data for entire frame for V

        private byte[] dataOri_lum; // original Y / LumValues

        private bool onlyLuminance = false; // luminance-only flag
        private IMAGEPROPERTY mapmode; // map mode of the current frame
        
        // Constructor
        public Sequence(string filename, int width, int height)
        {
            this.filename = filename;
            this.width = width;
            this.height = height;

            ysize = width * height;
            chromasize = (int)(ysize * 0.25);
            data = new byte[(int)((width*height*1.5)*NUMFRAMESINMEM)];

            bmp = new Bitmap(width, height); // allocate the image with initial value (width & height), only do this once.
            framedata_lum = new byte[ysize];
            framedata_u = new byte[chromasize];
            framedata_v = new byte[chromasize];

            dataOri_lum = new byte[ysize];

            Load(0);

            currentFrame = 0;
            needRedraw = true;
        }

        // this function is the saving function, saving the sequence for that range of specified frames
        public bool Save(string filename, int startFrame, int endFrame)
        {
            FileStream fs;
            try
            {
                fs = new FileStream(filename, FileMode.Create);
                for (int i = startFrame; i <= endFrame; i++)
                {
                    Process(i - 1);
                    fs.Write(framedata_lum, 0, ysize);
                    fs.Write(framedata_u, 0, chromasize);
                    fs.Write(framedata_v, 0, chromasize);
                }
                fs.Close();
                Process(currentFrame); // the bitmap shows the current frame again
            }
            catch (Exception e)
            {
                return false;
            }
            return true;
        }
        
        // save current frame from the bitmap into an image file.
        public void SaveCurrentFrame(string imageFilename, ImageFormat format)
        {
            if (zoomfactor != 1)
            {
                zoomedBmp.Save(imageFilename, format);
                return;
            }
            bmp.Save(imageFilename, format);
        }

        // read NUMFRAMESINMEM frames, starting at startFrame, into memory
        private bool Load(int startFrame)
        {
            FileStream fs;
            try
            {
                fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
                fs.Seek((long)(startFrame * BytesPerPixel * width * height), SeekOrigin.Begin);
                fs.Read(data, 0, (int)((width*height*1.5)*NUMFRAMESINMEM));
                totalFrames = (int)(fs.Length / (width * height * BytesPerPixel));
                fs.Close();
            }
            catch (Exception e)
            {
                return false;
            }
            firstFrameInMem = 0;
            return true;
        }

        // copy the YUV values of one specific frame out of the buffered data (stored in "data")
        private void getFrameData(int frame)
        {
            if (frame >= (firstFrameInMem + NUMFRAMESINMEM))
            {
                Load(frame);
                firstFrameInMem = frame;
            }
            if (frame < (firstFrameInMem))
            {
                Load(Math.Max(frame - NUMFRAMESINMEM + 1, 0));
                firstFrameInMem = Math.Max(frame - NUMFRAMESINMEM + 1, 0);
            }
            int pos = (int)((frame - firstFrameInMem) * height * width * BytesPerPixel);
            Array.Copy(data, pos, framedata_lum, 0, ysize);
            Array.Copy(data, pos, dataOri_lum, 0, ysize);
            if (onlyLuminance)
            {
                // a luma-only frame has no chroma: show it as neutral grey
                for (int i = 0; i < chromasize; i++)
                {
                    framedata_u[i] = 128;
                    framedata_v[i] = 128;
                }
                return;
            }
            Array.Copy(data, pos + ysize, framedata_u, 0, chromasize);
            Array.Copy(data, pos + ysize + chromasize, framedata_v, 0, chromasize);
        }

        // this function decides when there will be a re-drawing of the picture based on whether there is any change to the current frame
        public void Display(int frame)
        {
            System.Console.WriteLine(frame);
            System.Console.WriteLine(currentFrame);
            if (currentFrame != frame || needRedraw)
            {
                Process(frame);
            }
            currentFrame = frame;
            needRedraw = false;
        }

        // display the frame, fill in the bitmap with frame YUV values
        public unsafe void Process(int frame)
        {
            if (frame < 0 || frame >= totalFrames) { return; }

            getFrameData(frame);
            byte Y, U, V;
            Color rgb;

            BitmapData image = bmp.LockBits(new Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            int* buffer = (int*)image.Scan0.ToPointer(); // this is a pointer that points to the bitmap's address, now "buffer" points to the first address of entire bitmap image
            int* pixel;
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    try
                    {
                        Y = framedata_lum[(y * width) + x];
                        U = framedata_u[(y >> 1) * (width >> 1) + (x >> 1)];
                        V = framedata_v[(y >> 1) * (width >> 1) + (x >> 1)];
                        if (!showY) { Y = 16; } //black
                        if (!showU) { U = 128; } // grey
                        if (!showV) { V = 128; } // grey
                        rgb = YuvToRgb(Y, U, V);
                        pixel = buffer + y * width + x; // go to the specific address of that pixel, store the RGB pixel value there, *pixel = int. the data for that address would be ARGB (32 bits), the four bytes represent the whole color in total.
                        *pixel = ColorToInt(rgb);
                    }
                    catch (IndexOutOfRangeException e)
                    {
                        bmp.UnlockBits(image);
                        System.Windows.MessageBox.Show("Please specify valid parameters!", "Invalid parameter", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                }
            }
            bmp.UnlockBits(image);
            if (zoomfactor != 1) { Zoom = zoomfactor; } // zoom the frame just drawn
        }

        // convert a color to its ARGB integer value
        private int ColorToInt(Color c)
        {
            return (c.A << 24 | c.R << 16 | c.G << 8 | c.B);
        }

        // convert from YUV value to RGB value to display in bitmap
        public static Color YuvToRgb(byte y, byte u, byte v)
        {
            int C = (int)((1.164 * (y - 16)) + (1.596 * (v - 128)));
            int D = (int)((1.164 * (y - 16)) - (0.391 * (u - 128)) - (0.813 * (v - 128)));
            int E = (int)((1.164 * (y - 16)) + (2.018 * (u - 128)));
            if (C > 255) { C = 255; } else if (C < 0) { C = 0; }
            if (D > 255) { D = 255; } else if (D < 0) { D = 0; }
            if (E > 255) { E = 255; } else if (E < 0) { E = 0; }
            return Color.FromArgb(C, D, E);
        }

        // return the displayed pixel color at x, y coordinate
        public Color GetPixel(int x, int y)
        {
            if (zoomfactor != 1)
            { return zoomedBmp.GetPixel(x, y); }
            else
            { return bmp.GetPixel(x, y); }
        }

        // get luminance value of specified frame
        public byte[] GetLumValues(int frame)
        {
            FileStream fs;
            byte[] y = new byte[width * height];
            try
            {
                fs = new FileStream(this.filename, FileMode.Open, FileAccess.Read);
                fs.Seek((long)(frame * BytesPerPixel * width * height), SeekOrigin.Begin);
                fs.Read(y, 0, width * height);
                fs.Close();
            }
            catch (Exception e) { return null; } // return null if no data found, then stop the plot process
            return y;
        }

        // request a re-draw of the current frame
        public void Redraw(Graphics g)
        {
            needRedraw = true;
        }

        // return the total number of frames
        public int TotalFrames
        {
            get { return totalFrames; }
        }

        /////////////////////////////////////
        // Get & Set value for the properties
        /////////////////////////////////////

        public string Filename
        { get { return filename; } }

        public int Width
        { get { return width; } }

        public int Height
        { get { return height; } }

        public bool OnlyLuminance
        {
            get { return onlyLuminance; }
            set
            {
                onlyLuminance = value;
                needRedraw = true;
                Load(0); // the frames' size and count change with the flag
            }
        }

        // bytes per pixel in the file: 1.5 for 4:2:0 frames, 1 for luma-only frames
        private double BytesPerPixel
        {
            get { return onlyLuminance ? 1 : 1.5; }
        }

        public bool ShowY
        {
            get { return showY; }
            set { showY = value; }
        }

        public bool ShowU
        {
            get { return showU; }
            set { showU = value; }
        }

        public bool ShowV
        {
            get { return showV; }
            set { showV = value; }
        }

        // set zoom factor
        public float Zoom
        {
            get { return zoomfactor; }
            set
            {
                if (zoomedBmp != null) { zoomedBmp.Dispose(); }
                zoomedBmp = new Bitmap(bmp, (int)(bmp.Width * value), (int)(bmp.Height * value));
                zoomfactor = value;
                needRedraw = true;
            }
        }

        public byte[] LumValues
        {
            get { return dataOri_lum; }
        }

        public IMAGEPROPERTY MapMode
        {
            get { return mapmode; }
            set { mapmode = value; }
        }

        public int CurrentFrame
        {
            get { return currentFrame; }
        }

        public int NumOfMBs
        {
            get { return (width >> 4) * (height >> 4); } // divided by 16 since macroblocks are 16x16
        }

        // the current image being displayed
        public Bitmap currentBitmap
        {
            get { return bmp; }
        }

        public void Free()
        {
            if (IsDisposed)
                throw new ObjectDisposedException("Object Name");
        }

        /////////////////////////////////////
        // Implementation of dispose patterns
        /////////////////////////////////////
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~Sequence()
        {
            this.Dispose(false);
        }
        
        protected virtual void Dispose(bool disposedStatus)
        {
            if (!IsDisposed)
            {
                if (disposedStatus)
                {
                    bmp.Dispose();
                    if (zoomedBmp != null) { zoomedBmp.Dispose(); }
                }
                IsDisposed = true;
            }
        }

        private bool IsDisposed = false;
    }
}
