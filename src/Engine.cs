/*
 * Produces warped and morphed images from a list of line pair sets. Warp visits every destination
 * pixel in a clamped rectangle, averages the displacements reported by each interpolated set
 * according to their weights, and copies the source pixel found at the displaced position. Morph
 * warps image A forward and image B backward with the same warp parameter, then cross-fades the
 * two results. The Bitmap overloads wrap their images in FastBitmap and lock them around the pixel
 * work, while the FastBitmap overloads leave locking of the images passed in to the caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Utils.Mathematics;
using Utils.Graphics;
using Utils;

namespace Morphing
{
    public class Engine
    {
        public void Warp(bool interpolate, FastBitmap fbmpOrig, FastBitmap fbmpWarp, List<LinePairSet> linePairSets, Double t, bool forward, int xFrom, int xTo, int yFrom, int yTo)
        {
            TimerHR th = new TimerHR();
            th.Start();

            // The line sets are moved to their intermediate position for t before any pixel is
            // visited; a backward warp gets the sets with A and B swapped.
            linePairSets = InterpolateLinePairSets(linePairSets, t, forward);

            if (forward == false)
                t = 1.0 - t;

            // Clamps the rectangle to [0, width] and [0, height] and puts the bounds in order. The
            // loops are half-open, so xFrom -5 and xTo 50 on a 40-pixel-wide image cover columns 0
            // to 39.
            xFrom = Math.Min(Math.Max(0, xFrom), fbmpOrig.Width);
            yFrom = Math.Min(Math.Max(0, yFrom), fbmpOrig.Height);
            xTo = Math.Min(Math.Max(0, xTo), fbmpOrig.Width);
            yTo = Math.Min(Math.Max(0, yTo), fbmpOrig.Height);
            if (xFrom > xTo) Util.Swap(ref xFrom, ref xTo);
            if (yFrom > yTo) Util.Swap(ref yFrom, ref yTo);
            Vector2 X = Vector2.Empty;
            for (int y = yFrom; y < yTo; y++)
            {
                X.Y = y;
                for (int x = xFrom; x < xTo; x++)
                {
                    X.X = x;
                    Vector2 displacement = Vector2.Empty;
                    double weight = 0.0;
                    // Each set contributes a displacement and a weight for this pixel, and the
                    // sums form a weighted average below.
                    for (int i = 0; i < linePairSets.Count; i++)
                    {
                        LinePairSet lineSetInterpolated = linePairSets[i];
                        Vector2 d;
                        double w;
                        lineSetInterpolated.ComputeDisplacement(X, out d, out w);
                        displacement.Add(d);
                        weight += w;
                    }

                    Vector2 XPrime = displacement;
                    // Dividing by the total weight turns the summed displacement into its weighted
                    // average. With a total weight of zero, for example when the list is empty,
                    // the division is skipped.
                    if (weight > 0)
                        XPrime.Multiply(1.0 / weight);
                    // The result is a position in the source image: each destination pixel pulls
                    // its color from where the displacement points, so it is written at most once.
                    XPrime.Add(X);

                    // A pixel is skipped when its rounded source or destination position falls
                    // outside the destination's size, and that destination pixel keeps whatever it
                    // already held.
                    if (Math.Round(XPrime.X) < 0 || Math.Round(XPrime.Y) < 0 || Math.Round(XPrime.X) >= fbmpWarp.Width || Math.Round(XPrime.Y) >= fbmpWarp.Height || Math.Round(X.X) < 0 || Math.Round(X.Y) < 0 || Math.Round(X.X) >= fbmpWarp.Width || Math.Round(X.Y) >= fbmpWarp.Height)
                        continue;

                    // With interpolate set, CopyPixel receives the fractional source position;
                    // otherwise the position is rounded to the nearest pixel.
                    if (interpolate)
                        FastBitmap.CopyPixel(fbmpOrig, XPrime.X, XPrime.Y, fbmpWarp, (int)X.X, (int)X.Y);
                    else
                        FastBitmap.CopyPixel(fbmpOrig, (int)Math.Round(XPrime.X), (int)Math.Round(XPrime.Y), fbmpWarp, (int)X.X, (int)X.Y);
                }
            }

            th.Stop();
            // The duration is written to the console on every call.
            Console.WriteLine("Duration: " + th.Duration() + " s (Interpolation: " + interpolate + ")");
        }

        public void Warp(bool interpolate, FastBitmap fbmpOrig, FastBitmap fbmpWarp, List<LinePairSet> linePairSets, Double t, bool forward)
        {
            Warp(interpolate, fbmpOrig, fbmpWarp, linePairSets, t, forward, 0, fbmpOrig.Width, 0, fbmpOrig.Height);
        }

        /// <summary>
        /// Allocates an output the size of the source, locks both images only around the pixel
        /// pass, and unlocks them afterwards.
        /// </summary>
        public void Warp(bool interpolate, Bitmap bmpOrig, out Bitmap bmpWarp, List<LinePairSet> linePairSets, Double t, bool forward)
        {
            FastBitmap fbmpOrig = new FastBitmap(bmpOrig);
            bmpWarp = new Bitmap(fbmpOrig.Width, fbmpOrig.Height);
            FastBitmap fbmpWarp = new FastBitmap(bmpWarp);
            fbmpWarp.LockImage();
            fbmpOrig.LockImage();
            Warp(interpolate, fbmpOrig, fbmpWarp, linePairSets, t, forward);
            fbmpOrig.UnlockImage();
            fbmpWarp.UnlockImage();
        }

        public void Morph(bool interpolate, Bitmap bmpA, Bitmap bmpB, out Bitmap bmpMorph, List<LinePairSet> linePairSets, Double tWarp, Double tMorph, int xFrom, int xTo, int yFrom, int yTo)
        {
            // The output takes A's size, and B is read at the same coordinates.
            bmpMorph = new Bitmap(bmpA.Width, bmpA.Height);
            FastBitmap fbmpMorph = new FastBitmap(bmpMorph);
            FastBitmap fbmpA = new FastBitmap(bmpA);
            FastBitmap fbmpB = new FastBitmap(bmpB);
            fbmpA.LockImage();
            fbmpB.LockImage();
            fbmpMorph.LockImage();
            Morph(interpolate, fbmpA, fbmpB, fbmpMorph, linePairSets, tWarp, tMorph, xFrom, xTo, yFrom, yTo);
            fbmpA.UnlockImage();
            fbmpB.UnlockImage();
            fbmpMorph.UnlockImage();
        }

        public void Morph(bool interpolate, Bitmap bmpA, Bitmap bmpB, out Bitmap bmpMorph, List<LinePairSet> linePairSets, Double tWarp, Double tMorph)
        {
            Morph(interpolate, bmpA, bmpB, out bmpMorph, linePairSets, tWarp, tMorph, 0, bmpA.Width, 0, bmpA.Height);
        }

        public void Morph(bool interpolate, FastBitmap fbmpA, FastBitmap fbmpB, FastBitmap fbmpMorph, List<LinePairSet> linePairSets, Double tWarp, Double tMorph)
        {
            Morph(interpolate, fbmpA, fbmpB, fbmpMorph, linePairSets, tWarp, tMorph, 0, fbmpA.Width, 0, fbmpA.Height);
        }

        /// <summary>
        /// Both warps use tWarp and the same rectangle, while tMorph separately sets how much of
        /// each warped image shows in the cross-fade.
        /// </summary>
        public void Morph(bool interpolate, FastBitmap fbmpA, FastBitmap fbmpB, FastBitmap fbmpMorph, List<LinePairSet> linePairSets, Double tWarp, Double tMorph, int xFrom, int xTo, int yFrom, int yTo)
        {
            Bitmap bmpWarpA = new Bitmap(fbmpA.Width, fbmpA.Height);
            Bitmap bmpWarpB = new Bitmap(fbmpB.Width, fbmpB.Height);
            FastBitmap fbmpWarpA = new FastBitmap(bmpWarpA);
            FastBitmap fbmpWarpB = new FastBitmap(bmpWarpB);
            fbmpWarpA.LockImage();
            fbmpWarpB.LockImage();

            Warp(interpolate, fbmpA, fbmpWarpA, linePairSets, tWarp, true, xFrom, xTo, yFrom, yTo);
            Warp(interpolate, fbmpB, fbmpWarpB, linePairSets, tWarp, false, xFrom, xTo, yFrom, yTo);

            // The cross-fade runs while both temporary images are still locked; they are unlocked
            // and disposed only afterwards.
            FastBitmap.CrossFade(fbmpWarpA, fbmpWarpB, fbmpMorph, tMorph);

            fbmpWarpA.UnlockImage();
            fbmpWarpB.UnlockImage();
            bmpWarpA.Dispose();
            bmpWarpB.Dispose();
        }

        #region Private
        /// <summary>
        /// Forward sets are interpolated at t from their own A side. Backward sets have A and B
        /// swapped first and use 1 - t, so at t 0.3, B's copy is taken at 0.7 measured from B's
        /// side.
        /// </summary>
        private List<LinePairSet> InterpolateLinePairSets(List<LinePairSet> linePairSets, Double t, bool forward)
        {
            List<LinePairSet> interpolated = new List<LinePairSet>();
            foreach (LinePairSet l in linePairSets)
            {
                LinePairSet l2;
                if (forward)
                    l2 = l.GetInterpolated(t);
                else
                    l2 = l.GetSwitchedAB().GetInterpolated(1.0 - t);
                
                interpolated.Add(l2);
            }

            return interpolated;
        }

        private List<LinePairSet> SwitchAB(List<LinePairSet> linePairSets)
        {
            List<LinePairSet> switched = new List<LinePairSet>();
            foreach (LinePairSet l in linePairSets)
            {
                switched.Add(l.GetSwitchedAB());
            }

            return switched;
        }
        #endregion
    }
}
