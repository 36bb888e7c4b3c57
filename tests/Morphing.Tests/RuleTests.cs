/*
 * Pins down the behaviour the morphing program's jobs depend on: the image engine, line pairs and
 * their weights, lines, the resizable rectangle, the zoom and pan transformer, and the binder for
 * saved line lists. Each test uses small hand-picked coordinates, so every expected value can be
 * worked out by hand. Bitmaps, colour checks and the raising of protected mouse and key handlers
 * come from JobTests helpers. The tests keep no fields, so they share no state and can run in any
 * order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Serialization;
using Morphing;
using Utils.Mathematics;
using Xunit;

namespace Morphing.Tests
{
    /// <summary>The rules that the jobs rest on, one group a class of the program.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Builds a set whose single original line runs from p to q, then moves its matching warp
        /// line to pWarp–qWarp; the warp line is a separate object, so the original stays at p and
        /// q.
        /// </summary>
        private static LinePairSet Pair(Vector2 p, Vector2 q, Vector2 pWarp, Vector2 qWarp)
        {
            LinePairSet set = new LinePairSet(new Line(p, q));
            set.LastLineWarp.P = pWarp;
            set.LastLineWarp.Q = qWarp;
            return set;
        }

        [Fact]
        public void Engine_MorphAtZeroAndOneGivesAAndBAndStaysInsideClampedBounds()
        {
            Bitmap a = JobTests.Halves(20), b = JobTests.Halves(10);
            // The single pair maps the vertical line x=20 in the original to x=10 in the warp, the
            // same values passed to Halves for a and b.
            var sets = new List<LinePairSet> { Pair(new Vector2(20, 5), new Vector2(20, 35), new Vector2(10, 5), new Vector2(10, 35)) };
            Engine engine = new Engine();
            Bitmap morph;

            // At weights 0 the red/blue boundary must fall between x=15 and x=25, at 20; at
            // weights 1 it must fall between 5 and 15, at 10.
            engine.Morph(false, a, b, out morph, sets, 0, 0);
            Assert.True(JobTests.IsRed(morph.GetPixel(15, 20)) && JobTests.IsBlue(morph.GetPixel(25, 20)));
            engine.Morph(false, a, b, out morph, sets, 1, 1);
            Assert.True(JobTests.IsRed(morph.GetPixel(5, 20)) && JobTests.IsBlue(morph.GetPixel(15, 20)));

            // With the four extra arguments, pixel (25,35) must be fully transparent (alpha 0) and
            // (35,25) blue.
            engine.Morph(false, a, b, out morph, sets, 0, 0, 50, 30, 30, -5);
            Assert.Equal(0, morph.GetPixel(25, 35).A);
            Assert.True(JobTests.IsBlue(morph.GetPixel(35, 25)));
        }

        [Fact]
        public void LinePairSet_AddAndRemoveKeepThePairsAligned()
        {
            Line line = new Line(new Vector2(1, 1), new Vector2(2, 2));
            LinePairSet set = new LinePairSet(line);
            set.AddLine(new Line(new Vector2(3, 3), new Vector2(4, 4)));
            // Changing the caller's line after construction must not reach the warp copy, so
            // LinesWarp[0].Q stays (2,2).
            line.Q = new Vector2(9, 9);
            Assert.Equal(new Vector2(2, 2), set.LinesWarp[0].Q);

            // Removing by the second warp line drops its whole pair from both lists; a new line
            // that shares only P with the first original removes nothing.
            set.RemoveLine(set.LinesWarp[1]);
            set.RemoveLine(new Line(new Vector2(1, 1)));
            Assert.Single(set.LinesOrig);
            Assert.Single(set.LinesWarp);
            // The first original is still found and removed even though its Q became (9,9) after
            // the set took it.
            set.RemoveLine(line);
            Assert.Empty(set.LinesWarp);
        }

        [Fact]
        public void LinePairSet_InterpolatedAndSwitchedAreCopies()
        {
            LinePairSet set = Pair(new Vector2(0, 0), new Vector2(4, 0), new Vector2(10, 20), new Vector2(14, 20));

            // At t=0.25 the warp P is (0,0)+0.25·(10,20)=(2.5,5) and the original stays (0,0); the
            // source set is checked last to show that neither call changed it.
            LinePairSet interpolated = set.GetInterpolated(0.25);
            LinePairSet switched = set.GetSwitchedAB();

            Assert.Equal(new Vector2(2.5, 5), interpolated.LinesWarp[0].P);
            Assert.Equal(new Vector2(0, 0), interpolated.LinesOrig[0].P);
            Assert.Equal(new Vector2(10, 20), switched.LinesOrig[0].P);
            Assert.Equal(new Vector2(0, 0), switched.LinesWarp[0].P);
            Assert.Equal(new Vector2(0, 0), set.LinesOrig[0].P);
            Assert.Equal(new Vector2(10, 20), set.LinesWarp[0].P);
        }

        [Fact]
        public void LinePairSet_DisplacementAndWeightFollowTheWorkedExamples()
        {
            LinePairSet set = new LinePairSet();
            Line warp = new Line(new Vector2(0, 0), new Vector2(10, 0));
            // The warp line lies on y=0 and the original on y=5, both of length 10, so points near
            // the warp line are displaced by (0,5).
            Line orig = new Line(new Vector2(0, 5), new Vector2(10, 5));
            Vector2 displ;
            double weight;

            set.ComputeDisplacementOptimized(new Vector2(5, 2), orig, warp, out displ, out weight);
            Assert.Equal(0, displ.X, 9);
            Assert.Equal(5, displ.Y, 9);
            // Each expected weight equals (√10/(0.5+d))², where d is the distance to the warp
            // segment: d=2 gives 1.6, d=1.5 gives 2.5, and d=0 at an endpoint gives 40.
            Assert.Equal(Math.Pow(Math.Sqrt(10) / 2.5, 2), weight, 9);

            set.ComputeDisplacementOptimized(new Vector2(0, 1.5), orig, warp, out displ, out weight);
            Assert.Equal(2.5, weight, 9);
            set.ComputeDisplacementOptimized(new Vector2(10, 0), orig, warp, out displ, out weight);
            Assert.Equal(40, weight, 9);
            // (13,4) lies past Q=(10,0), so d is the endpoint distance √(3²+4²)=5, not the 4 to
            // the extended line.
            set.ComputeDisplacementOptimized(new Vector2(13, 4), orig, warp, out displ, out weight);
            Assert.Equal(Math.Pow(Math.Sqrt(10) / 5.5, 2), weight, 9);

            // A set with no pairs gives Vector2.Empty and weight 0.
            set.ComputeDisplacement(new Vector2(5, 2), out displ, out weight);
            Assert.Equal(Vector2.Empty, displ);
            Assert.Equal(0, weight);
        }

        [Fact]
        public void Line_GetDistanceGivesTheNearerEndpointAndPOnATie()
        {
            Line line = new Line(new Vector2(0, 0), new Vector2(10, 0));
            bool p;

            // (7,0) is 3 from Q, so p is false; (5,0) is 5 from both ends, and the tie reports P.
            Assert.Equal(3, line.GetDistance(new Vector2(7, 0), out p));
            Assert.False(p);
            Assert.Equal(5, line.GetDistance(new Vector2(5, 0), out p));
            Assert.True(p);
        }

        [Fact]
        public void Line_XmlSerializerWritesAndReadsIt()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Line));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, new Line(new Vector2(1, 2), new Vector2(4, 6)));

            // LengthSq after reading is 3²+4²=25 for (1,2)–(4,6).
            Line line = (Line)serializer.Deserialize(new StringReader(writer.ToString()));
            Assert.Equal(new Vector2(4, 6), line.Q);
            Assert.Equal(25, line.LengthSq);
        }

        [Fact]
        public void RectangleMy_NearestCornerMovesResizesAndClamps()
        {
            RectangleMy rect = new RectangleMy(new Vector2(0, 0), 100, 50);
            RectangleMy.Vertices vertex;

            // The centre (50,25) is √(50²+25²) from all four corners, and the tie reports
            // BottomLeft; (99,2) is nearest (100,0), named BottomRight, so y grows upward.
            Assert.Equal(Math.Sqrt(50 * 50 + 25 * 25), rect.GetDistance(new Vector2(50, 25), out vertex), 9);
            Assert.Equal(RectangleMy.Vertices.BottomLeft, vertex);
            rect.GetDistance(new Vector2(99, 2), out vertex);
            Assert.Equal(RectangleMy.Vertices.BottomRight, vertex);

            // Dragging TopRight keeps BottomLeft at the origin, giving 120×70.
            rect.MoveByVertex(new Vector2(120, 70), RectangleMy.Vertices.TopRight);
            Assert.Equal(120, rect.Width);
            Assert.Equal(70, rect.Height);
            // Dragging BottomLeft to (110,10) would leave width 10; the test expects width 30 with
            // x=120−30=90, while the height of 70−10=60 is kept.
            rect.MoveByVertex(new Vector2(110, 10), RectangleMy.Vertices.BottomLeft);
            Assert.Equal(new Vector2(90, 10), rect.BottomLeft);
            Assert.Equal(30, rect.Width);
            Assert.Equal(60, rect.Height);

            // TopLeft moves to (0,0) and the 30×60 size is kept, so BottomLeft drops to (0,−60).
            rect.MoveAll(new Vector2(0, 0), RectangleMy.Vertices.TopLeft);
            Assert.Equal(new Vector2(0, -60), rect.BottomLeft);
            Assert.Equal(30, rect.Width);
        }

        [Fact]
        public void ControlGraphicsTransformer_ZoomAndPanMapBetweenWorldAndLocal()
        {
            ControlGraphicsTransformer transformer = new ControlGraphicsTransformer();
            Panel panel = new Panel();
            transformer.AddControl(panel);
            // A wheel turn without Control leaves the mapping as identity.
            JobTests.Mouse(panel, "OnMouseWheel", MouseButtons.None, 0, 0, 2400);
            Assert.Equal(new Vector2(8, 6), transformer.TransformWorldToLocal(new Vector2(8, 6), panel));

            // With Control held the same turn zooms, then a move to (0,0) followed by a
            // right-button move to (4,2) pans, so world (8,6) maps to local (2,2).
            JobTests.Raise(panel, "OnKeyDown", new KeyEventArgs(Keys.Control));
            JobTests.Mouse(panel, "OnMouseWheel", MouseButtons.None, 0, 0, 2400);
            JobTests.Mouse(panel, "OnMouseMove", MouseButtons.None, 0, 0);
            JobTests.Mouse(panel, "OnMouseMove", MouseButtons.Right, 4, 2);

            Assert.Equal(new Vector2(2, 2), transformer.TransformWorldToLocal(new Vector2(8, 6), panel));
            // The inverse and the GetMatrix matrix both map local back to world, so all three must
            // agree.
            Assert.Equal(new Vector2(8, 6), transformer.TransformLocalToWorld(new Vector2(2, 2), panel));
            PointF[] point = { new PointF(2, 2) };
            transformer.GetMatrix(panel).TransformPoints(point);
            Assert.Equal(new PointF(8, 6), point[0]);
        }

        [Fact]
        public void LinesBinder_RefusesATypeItDoesNotAllow()
        {
            Type binderType = typeof(Editor).GetNestedType("LinesBinder", JobTests.Any);
            // nonPublic is true, so the binder can be built even if its constructor is not public.
            SerializationBinder binder = (SerializationBinder)Activator.CreateInstance(binderType, true);

            Assert.Equal(typeof(List<LinePairSet>), binder.BindToType(typeof(List<LinePairSet>).Assembly.FullName, typeof(List<LinePairSet>).FullName));
            // A type outside the allowed set, here FileInfo, must throw SerializationException
            // instead of binding.
            Assert.Throws<SerializationException>(() => binder.BindToType(typeof(System.IO.FileInfo).Assembly.FullName, typeof(System.IO.FileInfo).FullName));
        }
    }
}
