/*
 * Holds the matched lines for a morph as two parallel lists: index i of linesOrig pairs with index
 * i of linesWarp. ComputeDisplacement walks every pair and gets one displacement and one weight
 * from ComputeDisplacementOptimized. It then returns their weighted sum together with the total
 * weight. GetInterpolated and GetSwitchedAB work on deep copies made by Clone, so this set is
 * never changed. All pair loops index both lists with one counter, so the two lists must stay
 * equal in length.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Utils.Mathematics;
using System.Xml.Serialization;

namespace Morphing
{
    [Serializable]
    [XmlRoot("LinePairSet")]
    public class LinePairSet : ICloneable
    {
        /// <summary>
        /// Each new instance, including every copy made by Clone, picks its own color from this
        /// generator.
        /// </summary>
        private static Random rnd = new Random(DateTime.Now.Millisecond);

        #region fields

        private static readonly Color[] colors = new Color[]{
            Color.Green,  Color.Yellow, Color.Blue, 
            Color.Purple, Color.Orange, Color.Magenta, 
            Color.Cyan,   Color.Brown,  Color.Aqua,  Color.Pink};

        private Color _color = colors[rnd.Next(colors.Length)];

        [XmlArray("linesA")]
        [XmlArrayItem("Line", typeof(Line))]
        private List<Line> linesOrig = new List<Line>();
        [XmlArray("linesB")]
        [XmlArrayItem("Line", typeof(Line))]
        private List<Line> linesWarp = new List<Line>();


        #endregion
        public LinePairSet()
        {

        }

        public LinePairSet(Line line)
        {
            AddLine(line);
        }

        #region public methods

        /// <summary>
        /// Adds line ref.
        /// </summary>
        /// <param name="line"></param>
        public void AddLine(Line line)
        {
            // The caller's own line object goes into linesOrig and only a clone goes into
            // linesWarp, so later edits through that reference move only the original side.
            linesOrig.Add(line);
            Line li2 = (Line)line.Clone();
            linesWarp.Add(li2);
        }

        /// <summary>
        /// Removes original line and its parent
        /// </summary>
        /// <param name="line"></param>
        public void RemoveLine(Line line)
        {
            // A line from either list selects the index, and both entries at that index are
            // removed so the pairs stay aligned. A line found in neither list leaves the set
            // unchanged.
            int idx = -1;
            if (linesOrig.Contains(line))
                idx = linesOrig.IndexOf(line);
            else if (linesWarp.Contains(line))
                idx = linesWarp.IndexOf(line);
            else
                return;

            linesOrig.RemoveAt(idx);
            linesWarp.RemoveAt(idx);
        }

        /// <summary>
        /// Computes displacement
        /// </summary>
        /// <param name="XWarp"></param>
        /// <param name="displWeighted"></param>
        /// <param name="weight"></param>
        public void ComputeDisplacement(Vector2 XWarp, out Vector2 displWeighted, out double weight)
        {
            // The sum is not divided by the total weight here. An empty set returns Vector2.Empty
            // and weight 0. A pair whose warp line has no length has no weight and is skipped.
            displWeighted = Vector2.Empty;
            weight = 0;
            Vector2 displacement;
            double currWeight;

            for (int i = 0; i < linesOrig.Count; ++i)
            {
                Line lineOrig = linesOrig[i];
                Line lineWarp = linesWarp[i];
                if (lineWarp.LengthSq == 0)
                    continue;

                
                ComputeDisplacementOptimized(XWarp, lineOrig, lineWarp, out displacement, out currWeight);
                displacement.Multiply(currWeight);

                displWeighted.Add(displacement);
                weight += currWeight;
            }
        }

        public void ComputeDisplacementOptimized(Vector2 XWarp, Line lineOrig, Line lineWarp, 
            out Vector2 displ, out double weight)
        {
            // u is the dot product with PQ scaled by LengthSqInverse, and the range test below
            // treats 0 to 1 as lying between P and Q. v is the offset along the normalized CCW
            // perpendicular. Example: warp line (0,0)-(10,0) with X at (5,2) gives a dot product
            // of 50 and an absolute v of 2.
            Vector2 oVector = XWarp;
            oVector.Subtract(lineWarp.P);

            double u = Vector2.Dot(oVector, lineWarp.PQ) * lineWarp.LengthSqInverse;

            Vector2 per = lineWarp.PQ;
            per.MakePerpendicularCCW();
            per.Normalize();

            double v = Vector2.Dot(per, oVector);


            // The same u and v are laid out against the original line, so displ is lineOrig.P plus
            // u times its PQ plus v times its unit perpendicular, minus XWarp.
            Vector2 displ1 = lineOrig.PQ;
            displ1.Multiply(u);

            Vector2 displ2 = lineOrig.PQ;
            displ2.MakePerpendicularCCW();
            displ2.Normalize();
            displ2.Multiply(v);


            displ = lineOrig.P;
            displ.Subtract(XWarp);
            displ.Add(displ1);
            displ.Add(displ2);

            double distance;
            bool nearestFlag;

            // Beyond either end of the segment the distance comes from lineWarp.GetDistance.
            // Between the ends it is the absolute perpendicular offset v.
            if (u < 0.0 || u > 1.0)
            {
                distance = lineWarp.GetDistance(XWarp, out nearestFlag);
            }
            else
            {
                distance = Math.Abs(v);
            }


            // dtake lerdthesikiani a,b da p
            double a = 0.5;
            double b = 2.0;
            double p = 0.5;

            // The weight is (LengthSq^(p/2) / (a + distance))^b, so nearer and longer lines weigh
            // more, and a keeps the weight finite at distance 0. Example: LengthSq 100 and
            // distance 1.5 give (3.162 / 2)^2 = 2.5, and distance 0 gives 40.
            weight = Math.Pow(Math.Pow(lineWarp.LengthSq, 0.5 * p) / (a + distance), b);
        }

        /// <summary>
        /// Renders this set of lines.
        /// </summary>
        /// <param name="g"></param>
        public void Render(Graphics g, Editor.NearestObject nearest, List<Line> lines)
        {
            // Draws whichever list is passed in, with one brush of this set's color for all its
            // lines.
            Brush brush = new SolidBrush(_color);
            for (int i = 0; i < lines.Count; i++)
            {
                Line line = lines[i];
                line.Render(g, nearest, brush);
            }
            brush.Dispose();
        }


        /// <summary>
        /// Creates the rectangle, which is the frame, of the pictures, which will be morphed
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static LinePairSet CreateRectangle(int width, int height)
        {
            return LinePairSet.CreateRectangle(Vector2.Empty, width, height);
        }

        /// <summary>
        /// Chains four lines so that each one starts where the previous one ended. For leftUp
        /// (0,0), width 100 and height 50 they run (0,0)-(100,0), (100,0)-(100,50), (100,50)-(0,50)
        /// and (0,50)-(0,0). Both sides start out identical.
        /// </summary>
        public static LinePairSet CreateRectangle(Vector2 leftUp, int width, int height)
        {
            LinePairSet lps = new LinePairSet();

            Line l1 = new Line(leftUp, new Vector2(width, 0) + leftUp);
            Line l2 = new Line(l1.Q, new Vector2(width, height) + leftUp);
            Line l3 = new Line(l2.Q, new Vector2(0, height) + leftUp);
            Line l4 = new Line(l3.Q, leftUp);

            lps.AddLine(l1);
            lps.AddLine(l2);
            lps.AddLine(l3);
            lps.AddLine(l4);
            return lps;
        }

        /// <summary>
        /// returns "inverted" Linepairset
        /// </summary>
        public LinePairSet GetSwitchedAB()
        {
            // Only the list references of the copy are swapped, so the copy maps the other way and
            // this set keeps its direction.
            LinePairSet lps2 = (LinePairSet)this.Clone();

            var tempList = lps2.linesOrig;
            lps2.linesOrig = lps2.linesWarp;
            lps2.linesWarp = tempList;

            return lps2;
        }

        /// <summary>
        /// t = [0..1]
        /// </summary>
        /// <returns></returns>
        public LinePairSet GetInterpolated(double t)
        {
            // Moves each warp endpoint of the copy to A + t(B - A) and keeps the original lines.
            // Example: A.P (0,0), B.P (10,20) and t 0.25 give (2.5,5). At t 0 the warp side equals
            // the original side.
            LinePairSet lps2 = (LinePairSet)this.Clone();

            for (int i = 0; i < lps2.linesOrig.Count; i++)
            {
                Line lineA = lps2.linesOrig[i];
                Line lineB = lps2.linesWarp[i];
                Vector2 v1 = lineB.P - lineA.P;
                Vector2 v2 = lineB.Q - lineA.Q;
                lineB.P =  t * v1 + lineA.P;
                lineB.Q =  t * v2 + lineA.Q;

            }
            return lps2;
        }

        /// <summary>
        /// Returns deep copy of this instance
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            LinePairSet lps2 = new LinePairSet();

            // Clones every line on both sides, but the color is not carried over.
            for (int i = 0; i < linesOrig.Count; i++)
            {
                Line line1 = (Line)this.linesOrig[i].Clone();
                Line line2 = (Line)this.linesWarp[i].Clone();
                lps2.linesOrig.Add(line1);
                lps2.linesWarp.Add(line2);
            }
            return lps2;
        }


        #endregion

        #region properties

        /// <summary>
        /// Gets last line orig.
        /// </summary>
        public Line LastLineOrig
        {
            get
            {
                // Returns null when the list is empty.
                return linesOrig.Count > 0 ? linesOrig[linesOrig.Count - 1] : null;
            }
        }

        /// <summary>
        /// Gets the last line warp.
        /// </summary>
        public Line LastLineWarp
        {
            get
            {
                return  linesWarp.Count > 0 ? linesWarp[linesWarp.Count - 1] : null;
            }
        }

        /// <summary>
        /// The setters replace a list outright without checking its length against the other list.
        /// </summary>
        public List<Line> LinesOrig
        {
            get { return linesOrig; }
            set { linesOrig = value; }
        }
        public List<Line> LinesWarp
        {
            get { return linesWarp; }
            set { linesWarp = value; }
        }

        #endregion
    }
}
