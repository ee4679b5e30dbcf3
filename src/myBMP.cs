/*
 * Applies image effects by copying the image, taking a GDI bitmap handle of the copy and passing
 * it to routines in filtry.dll, which change the pixels behind that handle. A new managed Bitmap
 * is then built from the handle. The one-argument ApplyEffect asks the user for parameters through
 * the ColorSetup or FactorChoice dialogs. The overload that takes a factor skips the dialogs for
 * the three effects that use one. Balance goes through ColorBalance, which repeats the same copy,
 * handle and rebuild steps with its own handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;


namespace edycjaObrazow
{
    public enum Effect { Balance, Negative, Greyscale, GreyscaleMMX, Sepia, Blur, Sharp, BlackWhite}
    class myBMP
    {
        [DllImport("filtry.dll", CallingConvention = CallingConvention.StdCall)]
        static extern void negative(IntPtr pBmp);
        [DllImport("filtry.dll", CallingConvention = CallingConvention.StdCall)]
        static extern void greyscale(IntPtr pBmp);
        [DllImport("filtry.dll", CallingConvention = CallingConvention.StdCall)]
        static extern void greyscaleMMX(IntPtr pBmp, int factor);
        [DllImport("filtry.dll", CallingConvention = CallingConvention.StdCall)]
        static extern void sepia(IntPtr pBmp, int factor);
        [DllImport("filtry.dll", CallingConvention = CallingConvention.StdCall)]
        static extern void blur(IntPtr pBmp1, IntPtr pBmp2);
        [DllImport("filtry.dll", CallingConvention = CallingConvention.StdCall)]
        static extern void sharp(IntPtr pBmp1, IntPtr pBmp2);
        [DllImport("filtry.dll", CallingConvention = CallingConvention.StdCall)]
        static extern void black_white(IntPtr pBmp, int factor);
        [DllImport("filtry.dll", CallingConvention = CallingConvention.StdCall)]
        static extern void balance(IntPtr pBmp, int addFactor, int subFactor);
        [DllImport("filtry.dll", CallingConvention = CallingConvention.StdCall)]
        public static extern int SSE2id();
         
        public static Bitmap ApplyEffect(Image orgBmp, Effect ef)
        { //zaaplikowanie efektu
          //załadowanie bitmapy do pamięci
            Bitmap myBmp = new Bitmap(orgBmp);
            // GetHbitmap gives a separate GDI bitmap, so the native filters change only that
            // handle's pixels and leave myBmp untouched; this is why the result is rebuilt from
            // the handle after the switch.
            IntPtr hBmp = myBmp.GetHbitmap();
            Bitmap orgBmp2;
            IntPtr hBmp2;
            // Stays 0 unless a case reads it from the dialog; the native call receives whatever
            // the dialog returned.
            int factor = 0;
            try
            {
                switch (ef)
                {
                    case Effect.Balance:
                        // ColorBalance creates its own copy and handle, so the using block
                        // disposes this method's copy and replaces myBmp with the balanced result.
                        ColorSetup cs = new ColorSetup(orgBmp);
                        cs.ShowDialog();
                        using (Bitmap copy = myBmp) myBmp = ColorBalance(copy, cs.Plus, cs.Minus);
                        cs.Dispose();
                        // The handle from the start of the method is not used on this path, so it
                        // is deleted here before the early return, which skips the shared rebuild
                        // at the end.
                        winAPI.DeleteObject(hBmp);
                        return myBmp;
                    case Effect.Negative:
                        negative(hBmp); break;
                    case Effect.Greyscale:
                        greyscale(hBmp); break;
                    case Effect.GreyscaleMMX:
                        factor = ChooseFactor(ef, myBmp);
                        greyscaleMMX(hBmp, factor); break;
                    case Effect.Sepia:
                        factor = ChooseFactor(ef, myBmp);
                        sepia(hBmp, factor); break;
                    case Effect.Blur:
                        // Blur and Sharp take two handles: a fresh copy of the original is passed
                        // first, and hBmp is passed second; only hBmp is turned into the result,
                        // so the temporary copy and its handle are released right away.
                        orgBmp2 = new Bitmap(orgBmp);
                        hBmp2 = orgBmp2.GetHbitmap();
                        blur(hBmp2, hBmp);
                        winAPI.DeleteObject(hBmp2);
                        orgBmp2.Dispose();
                        break;
                    case Effect.Sharp:
                        orgBmp2 = new Bitmap(orgBmp);
                        hBmp2 = orgBmp2.GetHbitmap();
                        sharp(hBmp2, hBmp);
                        winAPI.DeleteObject(hBmp2);
                        orgBmp2.Dispose();
                        break;
                    case Effect.BlackWhite:
                        factor = ChooseFactor(ef, myBmp);
                        black_white(hBmp, factor); break;
                    default: break;
                }
            }
            catch (Exception e)
            {               
                // The exception is shown but not rethrown, so execution falls through and still
                // returns a bitmap built from hBmp.
                MessageBox.Show(e.Message);               
            }
            myBmp.Dispose();
            // FromHbitmap copies the GDI bitmap, which is why the handle can be deleted on the
            // next line without affecting the returned Bitmap.
            myBmp = System.Drawing.Image.FromHbitmap(hBmp);
            winAPI.DeleteObject(hBmp);
            return myBmp;
        }

        /// <summary>
        /// The caller supplies the factor, so no dialog is shown; any other effect hits the default
        /// case and returns an unchanged copy rebuilt from the handle.
        /// </summary>
        public static Bitmap ApplyEffect(Image orgBmp, Effect ef, int factor)
        { //zaaplikowanie efektu
            //załadowanie bitmapy do pamięci
            Bitmap myBmp = new Bitmap(orgBmp);
            IntPtr hBmp = myBmp.GetHbitmap();
            try
            {
                switch (ef)
                {
                    case Effect.GreyscaleMMX:
                        greyscaleMMX(hBmp, factor); break;
                    case Effect.Sepia:
                        sepia(hBmp, factor); break;                    
                    case Effect.BlackWhite:
                        black_white(hBmp, factor); break;
                    default: break;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            myBmp.Dispose();
            myBmp = System.Drawing.Image.FromHbitmap(hBmp);
            winAPI.DeleteObject(hBmp);
            return myBmp;
        }
        /// <summary>
        /// Shows FactorChoice modally, reads Value once the dialog has closed, and disposes the
        /// form before returning.
        /// </summary>
        private static  int ChooseFactor(Effect ef, Image im)
        {
            int factor = 0;
            FactorChoice fc = new FactorChoice(ef, im);
            fc.ShowDialog();
            factor = fc.Value;
            fc.Dispose();
            return factor;
        }
        /// <summary>
        /// The finally block deletes the handle even if balance or FromHbitmap throws; in that case
        /// the exception reaches the caller.
        /// </summary>
        public static Bitmap ColorBalance(Image orgBmp, int addFactor, int subFactor)
        { //załadowanie bitmapy do pamięci
            Bitmap myBmp = new Bitmap(orgBmp);
            IntPtr hBmp = myBmp.GetHbitmap();
            try
            {
                balance(hBmp, addFactor, subFactor);
                myBmp.Dispose();
                myBmp = System.Drawing.Image.FromHbitmap(hBmp);
            }
            finally
            {
                winAPI.DeleteObject(hBmp);
            }
            return myBmp;
        }
    }
}
