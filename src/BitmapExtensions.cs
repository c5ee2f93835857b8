using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TorriNia
{
    public static class BitmapExtensions //extension class for creating new Bitmap object
    {   
        //required due to incomplete compatibility between winforms and wpf environments
        public static ImageSource ToImageSource(this System.Drawing.Bitmap bitmap) //generated bitmap (dwt first level) to be exported as image source
        {   
            //get address of bitmap (owned)
            IntPtr h = bitmap.GetHbitmap();
            try
            {   //copy retrieved information of bitmap
                //use retrieved address of bitmap information for creation of bitmap source object 
                return Imaging.CreateBitmapSourceFromHBitmap(
                                h, IntPtr.Zero, Int32Rect.Empty,
                                BitmapSizeOptions.FromWidthAndHeight(bitmap.Width, bitmap.Height)); //return bitmap source object
            }
            finally
            { 
                NativeMethods.DeleteObject(h); //remove all bitmap information owned
            }
        }
    }
}
