/*
 * Resizes a Texture2D in place, by point sampling or by bilinear interpolation, splitting the
 * output rows between worker threads and the calling thread. Source pixels, the output buffer,
 * widths and ratios live in static fields set up by ThreadedScale and read by the workers. So one
 * resize has to finish before another starts. compressionTextureXko uses this to shrink an image
 * whose file size in bytes exceeds a target taken from the size constants.
 */
using UnityEngine;
using System.Threading;

/// <summary>
/// Script faite par unity permettant de redimensionner une image (Texture) de facon a compresser le fichier finale.
/// </summary>
/*
  Best used with already readable assets, otherwise get on the texture
  can be used for one time changes during a level but not for
  Updates, it will just slow down and leak memory if used per frame
*/
public class TextureScale
{
    /// <summary>
    /// Targets are in bytes, counting 1000 bytes per ko; ensembleCompression lists them in
    /// ascending order, starting with 0.
    /// </summary>
    public const double noCompression = 0;
    public const double ko10 = 10000;
    public const double ko25 = 25000;
    public const double ko50 = 50000;
    public const double ko100 = 100000;
    public const double ko200 = 200000;
    public const double ko250 = 250000;
    public const double ko300 = 300000;
    public const double ko400 = 400000;
    public const double ko500 = 500000;
    public const double ko1000 = 1000000;
    public const double ko2000 = 2000000;
    public const double ko3000 = 3000000;

    public static double[] ensembleCompression = { noCompression, ko10, ko25, ko50, ko100, ko200, ko250, ko300, ko400, ko500, ko1000, ko2000, ko3000}; 

    /// <summary>
    /// A half-open range of output rows, from start up to but not including end.
    /// </summary>
    public class ThreadData
    {
        public int start;
        public int end;
        public ThreadData(int s, int e)
        {
            start = s;
            end = e;
        }
    }

    /// <summary>
    /// Written before any thread starts and read by every worker; the pixel arrays are set to null
    /// after each resize and by nettoyerMemoire.
    /// </summary>
    private static Color[] texColors;
    private static Color[] newColors;
    private static int w;
    private static float ratioX;
    private static float ratioY;
    private static int w2;
    /// <summary>
    /// Each finished slice adds one under the mutex; the calling thread waits until the count
    /// reaches the number of slices.
    /// </summary>
    private static int finishCount;
    private static Mutex mutex;

    public static void nettoyerMemoire()
    {
        texColors = null;
        newColors = null;
    }

    public static void Point(Texture2D tex, int newWidth, int newHeight)
    {
        ThreadedScale(tex, newWidth, newHeight, false);
    }

    public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
    {
        ThreadedScale(tex, newWidth, newHeight, true);
    }

    private static void ThreadedScale(Texture2D tex, int newWidth, int newHeight, bool useBilinear)
    {
        // GetPixels needs the texture to be readable.
        texColors = tex.GetPixels();
        newColors = new Color[newWidth * newHeight];
        if (useBilinear)
        {
            // The bilinear ratio is (width - 1) / newWidth: with width 101 and newWidth 50 it is
            // 2.0, so output column 49 blends source pixels 98 and 99.
            ratioX = 1.0f / ((float)newWidth / (tex.width - 1));
            ratioY = 1.0f / ((float)newHeight / (tex.height - 1));
        }
        else
        {
            // The point ratio is width / newWidth: 200 to 100 gives 2, so output column x samples
            // source column 2x.
            ratioX = ((float)tex.width) / newWidth;
            ratioY = ((float)tex.height) / newHeight;
        }
        w = tex.width;
        w2 = newWidth;
        // The thread count is capped by the row count; integer division sizes the slices and the
        // last slice takes the remainder. With 10 rows and 4 cores: slice 2, and three threads do
        // rows 0-2, 2-4 and 4-6 while the caller does 6-10.
        var cores = Mathf.Min(SystemInfo.processorCount, newHeight);
        var slice = newHeight / cores;

        finishCount = 0;
        if (mutex == null)
        {
            mutex = new Mutex(false);
        }
        if (cores > 1)
        {
            int i = 0;
            for (i = 0; i < cores - 1; i++)
            {
                ThreadData threadData = new ThreadData(slice * i, slice * (i + 1));
                ParameterizedThreadStart ts = useBilinear ? new ParameterizedThreadStart(BilinearScale) : new ParameterizedThreadStart(PointScale);
                Thread thread = new Thread(ts);
                thread.Start(threadData);
            }
            ThreadData endThreadData = new ThreadData(slice * i, newHeight);
            if (useBilinear)
            {
                BilinearScale(endThreadData);
            }
            else
            {
                PointScale(endThreadData);
            }
            // Waits, sleeping 1 ms at a time, until all slices, including the caller's own, have
            // been counted.
            while (finishCount < cores)
            {
                Thread.Sleep(1);
            }
        }
        else
        {
            ThreadData singleThreadData = new ThreadData(0, newHeight);
            if (useBilinear)
            {
                BilinearScale(singleThreadData);
            }
            else
            {
                PointScale(singleThreadData);
            }
        }

        // Reinitialize resizes the texture before the new pixels are set and uploaded with Apply.
        tex.Reinitialize(newWidth, newHeight);
        tex.SetPixels(newColors);
        tex.Apply();

        texColors = null;
        newColors = null;
    }

    public static void BilinearScale(System.Object obj)
    {
        ThreadData threadData = (ThreadData)obj;
        for (var y = threadData.start; y < threadData.end; y++)
        {
            // Each output row blends two adjacent source rows, yFloor and yFloor + 1, using the
            // fractional part of y * ratioY.
            int yFloor = (int)Mathf.Floor(y * ratioY);
            var y1 = yFloor * w;
            var y2 = (yFloor + 1) * w;
            var yw = y * w2;

            for (var x = 0; x < w2; x++)
            {
                int xFloor = (int)Mathf.Floor(x * ratioX);
                var xLerp = x * ratioX - xFloor;
                newColors[yw + x] = ColorLerpUnclamped(ColorLerpUnclamped(texColors[y1 + xFloor], texColors[y1 + xFloor + 1], xLerp),
                                                       ColorLerpUnclamped(texColors[y2 + xFloor], texColors[y2 + xFloor + 1], xLerp),
                                                       y * ratioY - yFloor);
            }
        }

        mutex.WaitOne();
        finishCount++;
        mutex.ReleaseMutex();
    }

    public static void PointScale(System.Object obj)
    {
        ThreadData threadData = (ThreadData)obj;
        for (var y = threadData.start; y < threadData.end; y++)
        {
            var thisY = (int)(ratioY * y) * w;
            var yw = y * w2;
            for (var x = 0; x < w2; x++)
            {
                // thisY is already a row offset in whole pixels, so the truncation only drops the
                // fraction of the column position.
                newColors[yw + x] = texColors[(int)(thisY + ratioX * x)];
            }
        }

        mutex.WaitOne();
        finishCount++;
        mutex.ReleaseMutex();
    }

    /// <summary>
    /// Not clamped, so values outside 0-1 extrapolate past the two colors.
    /// </summary>
    private static Color ColorLerpUnclamped(Color c1, Color c2, float value)
    {
        return new Color(c1.r + (c2.r - c1.r) * value,
                          c1.g + (c2.g - c1.g) * value,
                          c1.b + (c2.b - c1.b) * value,
                          c1.a + (c2.a - c1.a) * value);
    }

    /// <summary>
    /// Compression de la textur a un poid exact (inObjectifXko)
    /// </summary>
    /// <param name="inTexture2D"></param>
	/// <param name="inObjectifXko">ex: ObjectifXko = ko200 pour 200ko max</param>
	/// <param name="inTailleFichierBase">taille fichier basé sur method file.info.lenght => en octet</param>
    public static void compressionTextureXko(Texture2D inTexture2D, double inObjectifXko, string inNomImage, long inTailleFichierBase)
    {
        // Both sides are scaled by sqrt(target / size), so the pixel count scales by the size
        // ratio. An 800000-byte file with a ko200 target gives a factor of 0.5, turning 1000x800
        // into 500x400.
        if (inTailleFichierBase > inObjectifXko)
        {
            double coefAvantFinale = System.Math.Sqrt(inObjectifXko / inTailleFichierBase);

            FonctionDebug.Log("Resolution avant : " + inTexture2D.width.ToString() + " / " + inTexture2D.height.ToString());
            int largeurFina = (int)(inTexture2D.width * coefAvantFinale);
            int hauteurFinal = (int)(inTexture2D.height * coefAvantFinale);

            Bilinear(inTexture2D, largeurFina, hauteurFinal);
            inTexture2D.Apply();
            FonctionDebug.Log("Apres compression : " + inTexture2D.width.ToString() + "/" + inTexture2D.height.ToString());

        }
        else
        {
            FonctionDebug.Log("Enregistrement SANS compression");
        }

    }

}
