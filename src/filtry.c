/* filtry: the native filters behind myBMP's DllImports of filtry.dll. Pixels are reached
   through libgdiplus's flat API (under Mono a GetHbitmap handle is a libgdiplus bitmap). */
/* the six public fields of BitmapData, then room for libgdiplus's private ones */
typedef struct { int Width, Height, Stride, Format; unsigned char *Scan0; void *Reserved; char spare[128]; } Data;
int GdipBitmapLockBits(void *bitmap, void *rect, int flags, int format, Data *data);
int GdipBitmapUnlockBits(void *bitmap, Data *data);

/* the whole bitmap as 32bpp ARGB pixels, bytes B, G, R, A, read and write */
#define lock(h, d) GdipBitmapLockBits(h, 0, 3, 0x26200A, d)
static int clamp(int v) { return v < 0 ? 0 : v > 255 ? 255 : v; }
static int lum(unsigned char *p) { return (299 * p[2] + 587 * p[1] + 114 * p[0]) / 1000; }
static void set(unsigned char *p, int r, int g, int b) { p[2] = clamp(r); p[1] = clamp(g); p[0] = clamp(b); }

/* calls f on every pixel of h */
static void each(void *h, void (*f)(unsigned char *, int, int), int a, int b)
{
    Data d;
    int x, y;
    lock(h, &d);
    for (y = 0; y < d.Height; y++)
        for (x = 0; x < d.Width; x++)
            f(d.Scan0 + y * d.Stride + 4 * x, a, b);
    GdipBitmapUnlockBits(h, &d);
}

static void neg(unsigned char *p, int a, int b) { set(p, 255 - p[2], 255 - p[1], 255 - p[0]); }
static void grey(unsigned char *p, int factor, int b)
{ /* each channel moves factor percent of the way to Y */
    int y = lum(p), i;
    for (i = 0; i < 3; i++)
        p[i] = clamp(p[i] + (y - p[i]) * factor / 100);
}
static void sep(unsigned char *p, int factor, int b) { int y = lum(p); set(p, y + 2 * factor, y + factor, y); }
static void bw(unsigned char *p, int factor, int b) { int v = lum(p) >= factor ? 255 : 0; set(p, v, v, v); }
static void bal(unsigned char *p, int add, int sub)
{ /* 0x00RRGGBB: blue in the low byte, as in memory */
    int i;
    for (i = 0; i < 3; i++)
        p[i] = clamp(clamp(p[i] + (add >> 8 * i & 255)) - (sub >> 8 * i & 255));
}

void negative(void *h) { each(h, neg, 0, 0); }
void greyscale(void *h) { each(h, grey, 100, 0); }
void greyscaleMMX(void *h, int factor) { each(h, grey, factor, 0); }
void sepia(void *h, int factor) { each(h, sep, factor, 0); }
void black_white(void *h, int factor) { each(h, bw, factor, 0); }
void balance(void *h, int addFactor, int subFactor) { each(h, bal, addFactor, subFactor); }

/* 3x3 filter from src into dst; the outermost rows and columns keep their values */
static void filter(void *src, void *dst, int sharp)
{
    Data s, d;
    int x, y, i, j, k, v;
    lock(src, &s);
    lock(dst, &d);
    for (y = 1; y < s.Height - 1; y++)
        for (x = 1; x < s.Width - 1; x++)
            for (i = 0; i < 3; i++)
            {
                unsigned char *p = s.Scan0 + y * s.Stride + 4 * x + i;
                if (sharp)
                    v = 5 * p[0] - p[-s.Stride] - p[s.Stride] - p[-4] - p[4];
                else
                {
                    for (v = 0, j = -1; j < 2; j++)
                        for (k = -1; k < 2; k++)
                            v += p[j * s.Stride + 4 * k];
                    v /= 9;
                }
                d.Scan0[y * d.Stride + 4 * x + i] = clamp(v);
            }
    GdipBitmapUnlockBits(dst, &d);
    GdipBitmapUnlockBits(src, &s);
}
void blur(void *src, void *dst) { filter(src, dst, 0); }
void sharp(void *src, void *dst) { filter(src, dst, 1); }

int SSE2id(void)
{
#if defined(__x86_64__) || defined(__i386__)
    return !!__builtin_cpu_supports("sse2");
#else
    return 0;
#endif
}
