using System;
using System.Runtime.InteropServices;

namespace edycjaObrazow
{
    // Windows API calls of myBMP; under Mono App.config maps them to libgdiplus
    class winAPI
    {
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
    }
}
