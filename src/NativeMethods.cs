/*
 * Binds the gdi32 DeleteObject function so managed code can free GDI object handles.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;

namespace TorriNia
{
    public static class NativeMethods
    {
        [System.Runtime.InteropServices.DllImport("gdi32")]
        public static extern int DeleteObject(IntPtr hObject);
    }

}
