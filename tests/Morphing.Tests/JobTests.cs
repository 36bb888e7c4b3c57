using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Morphing;
using Utils.Mathematics;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Morphing.Tests
{
    /// <summary>
    /// One test a job of the program, through Form1 and the Editor it creates, with the mouse and
    /// keys raised on its panels and on the form as Windows Forms raises them.
    /// </summary>
    public class JobTests : IDisposable
    {
        internal const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        private readonly Form1 form = new Form1();
        private readonly Editor editor;
        private readonly Control panelA, panelB, panelOut;
        private readonly string dir = Path.Combine(Path.GetTempPath(), "morphing-tests-" + Guid.NewGuid().ToString("N"));

        public JobTests()
        {
            editor = (Editor)Get(form, "editor");
            panelA = (Control)Get(form, "panelA");
            panelB = (Control)Get(form, "panelB");
            panelOut = (Control)Get(form, "panelOut");
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            form.Dispose();
            Directory.Delete(dir, true);
        }

        internal static object Get(object o, string field)
        {
            return o.GetType().GetField(field, Any).GetValue(o);
        }

        internal static void Raise(Control c, string method, EventArgs e)
        {
            typeof(Control).GetMethod(method, Any).Invoke(c, new object[] { e });
        }

        internal static void Mouse(Control c, string method, MouseButtons button, int x, int y, int delta = 0)
        {
            Raise(c, method, new MouseEventArgs(button, 1, x, y, delta));
        }

        /// <summary>Presses (down) or releases the keys on the form, which previews them, and on the panel.</summary>
        private void Press(Control panel, Keys keys, bool down = true)
        {
            Raise(form, down ? "OnKeyDown" : "OnKeyUp", new KeyEventArgs(keys));
            Raise(panel, down ? "OnKeyDown" : "OnKeyUp", new KeyEventArgs(keys));
        }

        private void Drag(Control panel, MouseButtons button, int x0, int y0, int x1, int y1)
        {
            Mouse(panel, "OnMouseMove", MouseButtons.None, x0, y0);
            Mouse(panel, "OnMouseDown", button, x0, y0);
            Mouse(panel, "OnMouseMove", button, x1, y1);
            Mouse(panel, "OnMouseUp", button, x1, y1);
        }

        private List<LinePairSet> Sets
        {
            get { return (List<LinePairSet>)Get(editor, "_linePairSets"); }
        }

        private RectangleMy Rectangle
        {
            get { return (RectangleMy)Get(editor, "rectangle"); }
        }

        /// <summary>An image red left of x = edge and blue from it on.</summary>
        internal static Bitmap Halves(int edge)
        {
            Bitmap b = new Bitmap(40, 40);
            for (int y = 0; y < 40; y++)
                for (int x = 0; x < 40; x++)
                    b.SetPixel(x, y, x < edge ? Color.Red : Color.Blue);
            return b;
        }

        /// <summary>Opens A and B and pairs A's edge with B's: a line drawn in A, moved in B with Alt.</summary>
        private void OpenAndPairEdges()
        {
            editor.SetBitmaps(Halves(20), Halves(10));
            Drag(panelA, MouseButtons.Left, 20, 5, 20, 35);
            Press(panelB, Keys.Alt);
            Drag(panelB, MouseButtons.Right, 20, 5, 10, 5);
            Press(panelB, Keys.None, false);
        }

        private void Click(string menuItem)
        {
            ((ToolStripMenuItem)Get(form, menuItem)).PerformClick();
        }

        private Bitmap Shown(Control panel)
        {
            Bitmap b = new Bitmap(panel.Width, panel.Height);
            using (Graphics g = Graphics.FromImage(b))
                Raise(panel, "OnPaint", new PaintEventArgs(g, new Rectangle(0, 0, b.Width, b.Height)));
            return b;
        }

        internal static bool IsRed(Color c) { return c.R > 200 && c.G < 60 && c.B < 60; }
        internal static bool IsBlue(Color c) { return c.B > 200 && c.R < 60 && c.G < 60; }

        private static Color PixelOf(string jpeg, int x, int y)
        {
            using (Bitmap b = new Bitmap(jpeg))
                return b.GetPixel(x, y);
        }

        [Fact]
        public void Start_Form1CreatesOneEditorOverItsPanels()
        {
            form.Show();
            Assert.True(form.Visible);
            Assert.NotNull(editor);
            Assert.True(form.KeyPreview);
        }

        [Fact]
        public void OpenImages_ShowsThemAndPlacesTheRectangleAtTheMiddleHalfOfA()
        {
            editor.SetBitmaps(Halves(20), Halves(10));

            Assert.True(IsRed(Shown(panelA).GetPixel(15, 20)));
            Assert.True(IsRed(Shown(panelB).GetPixel(5, 20)) && IsBlue(Shown(panelB).GetPixel(15, 20)));
            Assert.Equal(new Vector2(10, 10), Rectangle.BottomLeft);
            Assert.Equal(20, Rectangle.Width);
            Assert.Equal(20, Rectangle.Height);
        }

        [Fact]
        public void DrawLinePairs_LeftDragDrawsInBothPanelsAndShiftAddsToTheLastSet()
        {
            editor.SetBitmaps(Halves(20), Halves(10));
            Drag(panelA, MouseButtons.Left, 5, 5, 30, 10);
            Press(panelB, Keys.Shift);
            Drag(panelB, MouseButtons.Left, 5, 20, 30, 25);
            Press(panelB, Keys.None, false);
            Drag(panelB, MouseButtons.Left, 5, 30, 30, 35);

            Assert.Equal(2, Sets.Count);
            Assert.Equal(2, Sets[0].LinesOrig.Count);
            Assert.Equal(new Vector2(30, 10), Sets[0].LinesOrig[0].Q);
            Assert.Equal(new Vector2(30, 10), Sets[0].LinesWarp[0].Q);
            Assert.Equal(new Vector2(5, 20), Sets[0].LinesWarp[1].P);
            Assert.Equal(new Vector2(30, 25), Sets[0].LinesOrig[1].Q);
        }

        [Fact]
        public void EditLinePairs_RightDragMovesAnEndpointOnOneSideAndMiddleClickDeletes()
        {
            editor.SetBitmaps(Halves(20), Halves(10));
            Drag(panelA, MouseButtons.Left, 5, 5, 30, 5);
            Drag(panelB, MouseButtons.Right, 29, 6, 30, 20);
            Line warp = Sets[0].LinesWarp[0];
            Assert.Equal(new Vector2(30, 20), warp.Q);
            Assert.Equal(new Vector2(30, 5), Sets[0].LinesOrig[0].Q);

            Mouse(panelB, "OnMouseMove", MouseButtons.None, 6, 6);
            Assert.True(IsRed(Shown(panelB).GetPixel(3, 3)));

            Press(panelA, Keys.Alt);
            Drag(panelA, MouseButtons.Right, 5, 5, 5, 15);
            Press(panelA, Keys.None, false);
            Assert.Equal(new Vector2(30, 15), Sets[0].LinesOrig[0].Q);

            Mouse(panelB, "OnMouseMove", MouseButtons.None, 30, 19);
            Mouse(panelB, "OnMouseUp", MouseButtons.Middle, 30, 19);
            Assert.Empty(Sets[0].LinesOrig);
            Assert.Empty(Sets[0].LinesWarp);

            Drag(panelA, MouseButtons.Left, 5, 30, 30, 30);
            Drag(panelA, MouseButtons.Left, 5, 15, 30, 15);
            Mouse(panelA, "OnMouseMove", MouseButtons.None, 5, 15);
            Mouse(panelA, "OnMouseDown", MouseButtons.Right, 5, 15);
            Mouse(panelA, "OnMouseMove", MouseButtons.Right, 5, 30);
            Mouse(panelA, "OnMouseMove", MouseButtons.Right, 10, 35);
            Assert.Equal(new Vector2(10, 35), Sets[2].LinesOrig[0].P);
            Assert.Equal(new Vector2(5, 30), Sets[1].LinesOrig[0].P);
        }

        [Fact]
        public void EditLinePairs_AltShiftMovesTheSetOnOneSideAndShiftMiddleClickDeletesIt()
        {
            editor.SetBitmaps(Halves(20), Halves(10));
            Drag(panelA, MouseButtons.Left, 5, 5, 30, 5);
            Press(panelB, Keys.Shift);
            Drag(panelB, MouseButtons.Left, 5, 20, 30, 20);
            Press(panelB, Keys.Alt | Keys.Shift);
            Drag(panelB, MouseButtons.Right, 5, 5, 5, 10);
            Assert.Equal(new Vector2(30, 10), Sets[0].LinesWarp[0].Q);
            Assert.Equal(new Vector2(5, 25), Sets[0].LinesWarp[1].P);
            Assert.Equal(new Vector2(5, 20), Sets[0].LinesOrig[1].P);

            Press(panelB, Keys.Shift);
            Mouse(panelB, "OnMouseMove", MouseButtons.None, 5, 25);
            Mouse(panelB, "OnMouseUp", MouseButtons.Middle, 5, 25);
            Assert.Empty(Sets);
        }

        [Fact]
        public void ZoomAndPan_CtrlWheelAndCtrlRightDragKeepDrawingInImageCoordinates()
        {
            editor.SetBitmaps(Halves(20), Halves(10));
            Press(panelA, Keys.Control);
            Mouse(panelA, "OnMouseWheel", MouseButtons.None, 0, 0, 2400);
            Drag(panelA, MouseButtons.Right, 0, 0, 10, 0);
            Press(panelA, Keys.None, false);
            Drag(panelA, MouseButtons.Left, 30, 20, 50, 40);

            Assert.Equal(new Vector2(10, 10), Sets[0].LinesOrig[0].P);
            Assert.Equal(new Vector2(20, 20), Sets[0].LinesWarp[0].Q);
        }

        [Fact]
        public void AddOutlines_AddsTheImageBorderAsOneSet()
        {
            editor.SetBitmaps(Halves(20), Halves(10));
            Click("addOutlinesToolStripMenuItem");

            Assert.Single(Sets);
            Assert.Equal(4, Sets[0].LinesOrig.Count);
            Assert.Equal(new Vector2(40, 40), Sets[0].LinesWarp[1].Q);
        }

        [Fact]
        public void UseOnlyRectangle_RightDragResizesTheFrameAndMorphStaysInsideIt()
        {
            OpenAndPairEdges();
            Click("useOnlyRectangleToolStripMenuItem");
            Drag(panelA, MouseButtons.Right, 29, 29, 42, 42);
            Assert.Equal(32, Rectangle.Width);

            editor.Morph(false, 0, 0);
            Bitmap shown = Shown(panelOut);
            Assert.True(IsBlue(shown.GetPixel(32, 32)));
            Assert.Equal(0, ((Bitmap)Get(editor, "_bmpOut")).GetPixel(5, 5).A);
        }

        [Fact]
        public void Warp_WarpsAOntoBsLines()
        {
            editor.SetBitmaps(Halves(20), Halves(10));
            Assert.True(IsBlue(editor.Warp(false).GetPixel(30, 20)));
            OpenAndPairEdges();
            Drag(panelA, MouseButtons.Left, 30, 30, 30, 30);

            Bitmap warped = editor.Warp(false);

            Assert.True(IsRed(warped.GetPixel(8, 20)));
            Assert.True(IsBlue(warped.GetPixel(12, 20)));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Morph_ShowsTheInBetweenImage(bool interpolate)
        {
            OpenAndPairEdges();

            ((CheckBox)Get(form, "checkBoxInterpolate")).Checked = interpolate;
            Click("morphToolStripMenuItem");

            Bitmap shown = Shown(panelOut);
            Assert.True(IsRed(shown.GetPixel(13, 20)));
            Assert.True(IsBlue(shown.GetPixel(17, 20)));
        }

        [Fact]
        public void MakeImages_WritesFramesFromAToB()
        {
            OpenAndPairEdges();

            editor.MorphMakeImages(false, Path.Combine(dir, "f"), 3);

            Assert.Equal(3, Directory.GetFiles(dir).Length);
            Assert.True(IsRed(PixelOf(Path.Combine(dir, "f00.jpg"), 15, 20)));
            Assert.True(IsRed(PixelOf(Path.Combine(dir, "f01.jpg"), 13, 20)));
            Assert.True(IsBlue(PixelOf(Path.Combine(dir, "f02.jpg"), 15, 20)));
        }

        [Fact]
        public void SaveAndLoadLines_ReadBackTheSavedSets()
        {
            OpenAndPairEdges();
            string file = Path.Combine(dir, "lines.bin");
            editor.SaveLines(file);
            Assert.ThrowsAny<IOException>(() => editor.SaveLines(Path.Combine(dir, "missing", "lines.bin")));
            Drag(panelA, MouseButtons.Left, 5, 5, 30, 10);

            editor.LoadLines(file);

            Assert.Single(Sets);
            Assert.Equal(new Vector2(20, 35), Sets[0].LinesOrig[0].Q);
            Assert.Equal(new Vector2(10, 5), Sets[0].LinesWarp[0].P);
        }

        [Fact]
        public void SaveImage_WritesTheOutputAsJpeg()
        {
            OpenAndPairEdges();
            editor.Morph(false, 1, 1);
            string file = Path.Combine(dir, "out.jpg");

            editor.SaveImage(file);

            Assert.True(IsBlue(PixelOf(file, 15, 20)));
            Assert.True(IsRed(PixelOf(file, 5, 20)));
        }

        [Fact]
        public void Mistakes_FailOrDoNothingAndLeaveTheLines()
        {
            editor.MorphMakeImages(false, Path.Combine(dir, "f"), 3);
            Assert.ThrowsAny<Exception>(() => editor.SaveImage(Path.Combine(dir, "out.jpg")));
            Assert.Empty(Directory.GetFiles(dir));

            OpenAndPairEdges();
            string notLines = Path.Combine(dir, "notlines.bin");
            File.WriteAllText(notLines, "no lines here");
            Assert.ThrowsAny<Exception>(() => editor.LoadLines(notLines));
            Assert.Single(Sets);
        }
    }
}
