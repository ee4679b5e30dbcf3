/*
 * Checks myBMP's pixel effects, colour balance, blur, sharpen and SSE2 detection against
 * hand-worked values on tiny black pictures with a coloured pixel.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using Xunit;

namespace edycjaObrazow
{
    // the filters of filtry.c, through myBMP as the program calls it
    public class FiltryTests
    {
        // a black w x h picture with one pixel of colour c at (1, 1)
        static Bitmap Picture(int w, int h, Color c)
        {
            Bitmap bmp = new Bitmap(w, h);
            for (int x = 0; x < w; x++)
                for (int y = 0; y < h; y++)
                    bmp.SetPixel(x, y, Color.Black);
            bmp.SetPixel(1, 1, c);
            return bmp;
        }

        static void AssertPixel(Bitmap bmp, int x, int y, int r, int g, int b)
        {
            Assert.Equal(Color.FromArgb(r, g, b).ToArgb(), bmp.GetPixel(x, y).ToArgb());
        }

        // Y of (100, 150, 200) is 140
        [Theory]
        [InlineData(Effect.Negative, -1, 155, 105, 55)]
        [InlineData(Effect.Greyscale, -1, 140, 140, 140)]
        [InlineData(Effect.GreyscaleMMX, 50, 120, 145, 170)]
        [InlineData(Effect.Sepia, 60, 255, 200, 140)]
        [InlineData(Effect.BlackWhite, 140, 255, 255, 255)]
        [InlineData(Effect.BlackWhite, 141, 0, 0, 0)]
        [InlineData(Effect.Negative, 50, 100, 150, 200)]
        public void PixelEffects(Effect ef, int factor, int r, int g, int b)
        {
            Bitmap bmp = Picture(2, 2, Color.FromArgb(100, 150, 200));
            // A negative factor selects the call without one. For (100,150,200): GreyscaleMMX 50
            // lands halfway to grey 140, Sepia 60 gives 140+2·60 clamped to 255, then 140+60 and
            // 140, and BlackWhite turns Y 140 white at threshold 140 but black at 141.
            AssertPixel(factor < 0 ? myBMP.ApplyEffect(bmp, ef) : myBMP.ApplyEffect(bmp, ef, factor), 1, 1, r, g, b);
        }

        [Fact]
        public void BalanceAddsThenSubtractsEachByteClampingEachStep()
        {
            Bitmap bmp = Picture(2, 2, Color.FromArgb(100, 150, 200));
            // Red 100+200 clamps to 255 before 100 is taken off, giving 155 rather than 200. Green
            // is 150-10 and blue is 200+20-50.
            AssertPixel(myBMP.ColorBalance(bmp, 0xC80014, 0x640A32), 1, 1, 155, 140, 170);
        }

        [Fact]
        public void BlurAndSharpReadTheOriginalAndKeepTheBorder()
        {
            Bitmap bmp = Picture(4, 3, Color.FromArgb(90, 45, 18));
            bmp.SetPixel(0, 0, Color.White);
            Bitmap blurred = myBMP.ApplyEffect(bmp, Effect.Blur), sharpened = myBMP.ApplyEffect(bmp, Effect.Sharp);
            // Blur is the truncated 3x3 mean, so red is (255+90)/9 = 38. At (2,1) only the (1,1)
            // pixel counts, giving 90/9 = 10, which shows the unblurred source is read.
            AssertPixel(blurred, 1, 1, 38, 33, 30);
            AssertPixel(blurred, 2, 1, 10, 5, 2);
            AssertPixel(blurred, 0, 0, 255, 255, 255);
            // Sharpen matches five times the centre minus its four side neighbours, clamped: 5·90
            // becomes 255, 5·45 = 225, and 0−90 at (2,1) becomes 0.
            AssertPixel(sharpened, 1, 1, 255, 225, 90);
            AssertPixel(sharpened, 2, 1, 0, 0, 0);
            AssertPixel(bmp, 1, 1, 90, 45, 18);
        }

        [Fact]
        public void SSE2idAsksTheProcessor()
        {
            Architecture a = RuntimeInformation.ProcessArchitecture;
            Assert.Equal(a == Architecture.X64 || a == Architecture.X86 ? 1 : 0, myBMP.SSE2id());
        }
    }
}
