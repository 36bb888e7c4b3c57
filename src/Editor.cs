/*
 * Runs an interactive editor for line-based image morphing over three controls: image A, image B
 * and the output. Dragging with the mouse draws pairs of lines, and each line appears in both A
 * and B. Right-dragging moves line endpoints or rectangle vertices, and the middle button deletes
 * lines. All edits go into one shared list of line pair sets. Morph, Warp and MorphMakeImages pass
 * that list, the bitmaps and the optional rectangle bounds to the Engine. The line sets can be
 * saved and loaded with BinaryFormatter, restricted by a type binder.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Threading.Tasks;

using Utils.Graphics;
using Utils.Mathematics;

namespace Morphing
{
    public class Editor
    {
        /// <summary>
        /// Every set holds LinesOrig, which is drawn and edited on control A, and LinesWarp, which
        /// is used for control B. Paint, FindNearest and the mouse handlers each pick one side by
        /// comparing the sender with controlA.
        /// </summary>
        private List<LinePairSet> _linePairSets = new List<LinePairSet>();
        private ControlGraphicsTransformer transformer = new ControlGraphicsTransformer();

        /// <summary>
        /// Set that receives the line being drawn during a left-button drag. MouseDown sets it and
        /// MouseUp clears it.
        /// </summary>
        LinePairSet currentLinePairSet = null;
        private Bitmap _bmpA = null;
        private Bitmap _bmpB = null;
        private Bitmap _bmpOut = null;
        private Control controlA;
        private Control controlB;
        private Control controlOut;

        /// <summary>
        /// nearest is the hover result that FindNearest rewrites on every mouse move.
        /// nearestClicked is the object captured on right-button down, and it stays fixed for the
        /// rest of the drag.
        /// </summary>
        NearestObject nearestClicked = null;
        NearestObject nearest = new NearestObject();
        Engine engine = new Engine();
        RectangleMy rectangle = new RectangleMy();

        /// <summary>
        /// Modifier state captured from the form's key events. The mouse handlers read it to choose
        /// between append, move-all and delete variants.
        /// </summary>
        bool downShift = false;
        bool downCtrl = false;
        bool downAlt = false;

        /// <summary>
        /// Hit-test result. P is true when the endpoint found was the line's P rather than its Q.
        /// After FindNearest, at most one of the two Found flags is true.
        /// </summary>
        public class NearestObject
        {
            public bool FoundLinePoint = false;
            public bool FoundRectanglePoint = false;
            public LinePairSet LinePairSet;
            public Line Line;
            public bool P;
            public RectangleMy.Vertices Vertex;
        }

        private sealed class LinesBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Passing false makes GetType return null for an unresolvable name, so that case
                // is rejected by the same exception as a disallowed type.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                {
                    throw new SerializationException("Type not allowed: " + typeName);
                }
                return type;
            }

            /// <summary>
            /// Checks recursively: arrays by their element type, List&lt;T&gt; by T, then
            /// primitives and string. Anything else must come from the editor's assembly, the
            /// Vector2 assembly or the Color assembly. For example, int[] passes through the
            /// element check as a primitive.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray) return IsAllowed(type.GetElementType());
                if (type.IsPrimitive || type == typeof(string)) return true;
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    return IsAllowed(type.GetGenericArguments()[0]);
                }
                return type.Assembly == typeof(Editor).Assembly
                    || type.Assembly == typeof(Vector2).Assembly
                    || type.Assembly == typeof(Color).Assembly;
            }
        }

        /// <summary>
        /// Only A and B receive mouse handlers, so lines are edited there, while all three controls
        /// are painted. KeyPreview lets the form see modifier keys even when a child control has
        /// focus.
        /// </summary>
        public Editor(Control ctrlA, Control ctrlB, Control ctrlOut, Form form)
        {
            controlA = ctrlA;
            controlB = ctrlB;
            controlOut = ctrlOut;

            controlA.MouseDown += new MouseEventHandler(MouseDown);
            controlB.MouseDown += new MouseEventHandler(MouseDown);
            controlA.MouseMove += new MouseEventHandler(MouseMove);
            controlB.MouseMove += new MouseEventHandler(MouseMove);
            controlA.MouseUp += new MouseEventHandler(MouseUp);
            controlB.MouseUp += new MouseEventHandler(MouseUp);

            controlA.Paint += new PaintEventHandler(Paint);
            controlB.Paint += new PaintEventHandler(Paint);
            ctrlOut.Paint += new PaintEventHandler(Paint);

            form.KeyDown += new KeyEventHandler(KeyDown);
            form.KeyUp += new KeyEventHandler(KeyUp);
            form.KeyPreview = true;

            // The transformer holds a separate view matrix for each control. When one changes,
            // only that control is invalidated.
            transformer.AddControl(ctrlA);
            transformer.AddControl(ctrlB);
            transformer.AddControl(ctrlOut);
            transformer.TransformChanged += new ControlGraphicsTransformer.TChanged(transformer_TransformChanged);
        }

        private void transformer_TransformChanged(ControlGraphicsTransformer sender, Control control)
        {
            control.Invalidate();
        }

        /// <summary>
        /// Warps only image A and passes a fixed 1.0 and true to the engine. The result is handed
        /// to the caller and is not stored in _bmpOut.
        /// </summary>
        public Bitmap Warp(bool interpolate)
        {
            Bitmap dest;
            engine.Warp(interpolate, _bmpA, out dest, _linePairSets, 1.0D, true);

            return dest;
        }

        public void Morph(bool interpolate, double tWarp, double tMorph)
        {
            Bitmap dest;

            // Rounded rectangle bounds are passed as x-start, x-end, y-start, y-end. With the
            // defaults for a 400x300 image, that gives 100, 300, 75 and 225.
            if (rectangle.Visible)
            {
                engine.Morph(interpolate, _bmpA, _bmpB, out dest, _linePairSets, tWarp, tMorph,
                (int)Math.Round(rectangle.BottomLeft.X),
                (int)Math.Round(rectangle.BottomLeft.X + rectangle.Width),
                (int)Math.Round(rectangle.BottomLeft.Y),
                (int)Math.Round(rectangle.BottomLeft.Y + rectangle.Height));
            }
            else
            {
                engine.Morph(interpolate, _bmpA, _bmpB, out dest, _linePairSets, tWarp, tMorph);
            }

            // The previous output is disposed before it is replaced, because Paint draws whatever
            // _bmpOut refers to.
            if (_bmpOut != null)
            {
                _bmpOut.Dispose();
            }
            _bmpOut = dest;
            ForceRefresh(controlOut);
            Console.WriteLine();
        }

        /// <summary>
        /// Writes numImages frames, where frame i uses t = i/(numImages-1) for both warp and blend.
        /// With 5 frames, t runs 0, 0.25, 0.5, 0.75, 1. The files are fileMask plus a two-digit
        /// index plus .jpg, for example frame00.jpg to frame04.jpg.
        /// </summary>
        public void MorphMakeImages(bool interpolate, String fileMask, Int32 numImages)
        {
            if (_bmpA == null || _bmpB == null) return;

            FastBitmap fbmpA = new FastBitmap(_bmpA);
            FastBitmap fbmpB = new FastBitmap(_bmpB);

            // Sources A and B are locked once and shared by all parallel iterations. They are
            // unlocked only after Parallel.For returns, which happens when every iteration has
            // finished.
            fbmpA.LockImage();
            fbmpB.LockImage();

            double deltaT = 1D / (numImages - 1);
            Parallel.For(0, numImages, delegate(Int32 i)
            {
                // Each iteration creates, locks, saves and disposes its own destination, so
                // iterations never write to a shared output.
                Bitmap dest = new Bitmap(_bmpA.Width, _bmpA.Height);
                FastBitmap ffDest = new FastBitmap(dest);
                ffDest.LockImage();
                if (rectangle.Visible)
                {
                    engine.Morph(interpolate, fbmpA, fbmpB,
                       ffDest, _linePairSets,
                       i * deltaT, i * deltaT,
                       (int)Math.Round(rectangle.BottomLeft.X),
                       (int)Math.Round(rectangle.BottomLeft.X + rectangle.Width),
                       (int)Math.Round(rectangle.BottomLeft.Y),
                       (int)Math.Round(rectangle.BottomLeft.Y + rectangle.Height));
                }
                else
                {
                    engine.Morph(interpolate, fbmpA, fbmpB,
                       ffDest, _linePairSets,
                       i * deltaT, i * deltaT
                       );
                }
                // The destination is unlocked before Save, so the bitmap is no longer locked when
                // it is encoded.
                ffDest.UnlockImage();
                dest.Save(fileMask + i.ToString("00") + ".jpg", ImageFormat.Jpeg);
                dest.Dispose();
            });

            fbmpA.UnlockImage();
            fbmpB.UnlockImage();
        }

        /// <summary>
        /// Serializes the whole list. FileMode.Create overwrites an existing file, and the finally
        /// block closes the stream even when Serialize throws, before the exception propagates.
        /// </summary>
        public void SaveLines(string fileName)
        {
            Stream stream = null;
            try
            {
                IFormatter formatter = new BinaryFormatter();
                stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None);
                formatter.Serialize(stream, _linePairSets);
            }
            catch (Exception) { throw; }
            finally
            {
                if (null != stream) stream.Close();
            }
        }

        /// <summary>
        /// The binder limits the types that may be reconstructed. _linePairSets is replaced only if
        /// Deserialize returns, so a failed load leaves the current lines in place.
        /// </summary>
        public void LoadLines(string fileName)
        {
            Stream stream = null;
            try
            {
                IFormatter formatter = new BinaryFormatter();
                formatter.Binder = new LinesBinder();
                stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None);
                _linePairSets = (List<LinePairSet>)formatter.Deserialize(stream);
            }
            catch (Exception) { throw; }
            finally
            {
                if (null != stream) stream.Close();
            }
            ForceRefresh(controlA);
            ForceRefresh(controlB);
        }

        /// <summary>
        /// Writes the last Morph result as JPEG. Morph must have run first, or _bmpOut is still
        /// null.
        /// </summary>
        public void SaveImage(string fileName)
        {
            try
            {
                _bmpOut.Save(fileName, ImageFormat.Jpeg);
            }
            catch (Exception) { throw; }
        }

        private void Paint(Object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            // Any sender other than A or B is treated as the output control.
            Bitmap bitmap = (sender == controlA ? _bmpA :
                             sender == controlB ? _bmpB : _bmpOut);

            if (bitmap == null) return;
            // Applying the control's view matrix before drawing keeps the image, the lines and the
            // rectangle under the same pan and zoom.
            graphics.Transform = transformer.GetMatrix(sender as Control);
            graphics.DrawImage(bitmap, 0, 0, bitmap.Width, bitmap.Height);

            if (sender == controlA || sender == controlB)
            {
                rectangle.Render(graphics, nearest);
                foreach (LinePairSet linePairSet in _linePairSets)
                {
                    // Each set draws only the side that belongs to this control. nearest is passed
                    // along so rendering can use the current hover result.
                    linePairSet.Render(graphics, nearest, (sender == controlA ? linePairSet.LinesOrig : linePairSet.LinesWarp));
                }
            }
        }

        /// <summary>
        /// Stores the references and resets the rectangle to the centered half-size area of A,
        /// using integer division. A 400x300 image gives BottomLeft (100,75) and size 200x150.
        /// </summary>
        public void SetBitmaps(Bitmap bmpA, Bitmap bmpB)
        {
            _bmpA = bmpA;
            _bmpB = bmpB;
            rectangle.BottomLeft.X = bmpA.Width / 4;
            rectangle.BottomLeft.Y = bmpA.Height / 4;
            rectangle.Width = bmpA.Width / 2;
            rectangle.Height = bmpA.Height / 2;

            ForceRefresh(controlA);
            ForceRefresh(controlB);
        }

        /// <summary>
        /// Adds one set built by LinePairSet.CreateRectangle from A's size, but only when both
        /// images are loaded.
        /// </summary>
        public void AddOutlines()
        {
            if (_bmpA != null && _bmpB != null)
            {
                _linePairSets.Add(LinePairSet.CreateRectangle(_bmpA.Width, _bmpA.Height));
            }
            ForceRefresh(controlA);
            ForceRefresh(controlB);
        }

        /// <summary>
        /// Visibility also controls behavior: when true, Morph and MorphMakeImages pass the
        /// rectangle bounds, and FindNearest tests its vertices.
        /// </summary>
        public bool UseOnlyRectangle
        {
            get
            {
                return rectangle.Visible;
            }
            set
            {
                rectangle.Visible = value;
                ForceRefresh(controlA);
                ForceRefresh(controlB);
            }
        }

        /// <summary>
        /// Both key handlers simply snapshot the modifiers carried by the event. Releasing Shift
        /// therefore arrives with e.Shift false and clears downShift.
        /// </summary>
        private void KeyDown(Object sender, KeyEventArgs e)
        {
            downAlt = e.Alt;
            downCtrl = e.Control;
            downShift = e.Shift;
        }

        private void KeyUp(Object sender, KeyEventArgs e)
        {
            downAlt = e.Alt;
            downCtrl = e.Control;
            downShift = e.Shift;
        }

        /// <summary>
        /// Left release fixes the end of the new line at the same point in both LinesOrig and
        /// LinesWarp. Right release ends a drag. Middle release deletes the hovered line, or its
        /// whole set when Shift is held.
        /// </summary>
        private void MouseUp(Object sender, MouseEventArgs e)
        {
            Vector2 v = new Vector2(e.Location);
            v = TransformWorldToLocal(v, sender);

            if (e.Button == MouseButtons.Left)
            {
                if (currentLinePairSet != null)
                {
                    currentLinePairSet.LastLineWarp.Q = v;
                    currentLinePairSet.LastLineOrig.Q = v;
                    currentLinePairSet = null;
                }

                // The other control is refreshed because the line just finished appears there too.
                this.ForceRefresh(sender == controlA ? controlB : controlA);
            }

            if (e.Button == MouseButtons.Right)
            {
                nearestClicked = null;
            }

            if (e.Button == MouseButtons.Middle)
            {
                if (nearest.FoundLinePoint)
                {
                    if (downShift)
                    {
                        _linePairSets.Remove(nearest.LinePairSet);
                    }
                    else
                    {
                        nearest.LinePairSet.RemoveLine(nearest.Line);
                    }
                    // The flag is cleared so a second middle click cannot remove the same line
                    // again before the next hover update.
                    nearest.FoundLinePoint = false;

                    ForceRefresh(controlA);
                    ForceRefresh(controlB);
                }
            }
        }

        private void MouseMove(Object sender, MouseEventArgs e)
        {
            Vector2 v = new Vector2(e.Location);
            v = TransformWorldToLocal(v, sender);

            // While drawing, only the side under the cursor follows the drag. MouseUp then sets
            // both sides' Q.
            if (e.Button == MouseButtons.Left)
            {
                if (currentLinePairSet != null)
                {
                    Line line = (sender == controlA ? currentLinePairSet.LastLineOrig :currentLinePairSet.LastLineWarp);
                    line.Q = v;
                }
            }

            if (e.Button == MouseButtons.Right)
            {
                // Right-dragging does nothing while Ctrl is held.
                if (nearestClicked != null && !downCtrl)
                {
                    if (nearestClicked.FoundLinePoint)
                    {
                        // delta is the offset from the grabbed endpoint to the cursor, so moving
                        // by delta puts that endpoint under the cursor. If P was at (10,10) and
                        // the cursor is at (15,12), both ends shift by (5,2).
                        Vector2 delta = v - (nearestClicked.P ? nearestClicked.Line.P : nearestClicked.Line.Q);
                        List<Line> linesOfSet = (sender == controlA ? nearestClicked.LinePairSet.LinesOrig : nearestClicked.LinePairSet.LinesWarp);
                        // Alt with Shift moves every line of the set on this side, Alt alone moves
                        // the whole grabbed line, and no Alt moves only the grabbed endpoint.
                        if (downAlt)
                        {
                            if (downShift)
                            {
                                foreach (Line line in linesOfSet)
                                {
                                    line.P += delta;
                                    line.Q += delta;
                                }
                            }
                            else
                            {
                                nearestClicked.Line.P += delta;
                                nearestClicked.Line.Q += delta;
                            }
                        }
                        else if (nearestClicked.P)
                        {
                            nearestClicked.Line.P = v;
                        }
                        else
                        {
                            nearestClicked.Line.Q = v;
                        }
                    }
                    else if (nearestClicked.FoundRectanglePoint)
                    {
                        if (downAlt)
                        {
                            rectangle.MoveAll(v, nearestClicked.Vertex);
                        }
                        else
                        {
                            rectangle.MoveByVertex(v, nearestClicked.Vertex);
                        }
                        // The rectangle is shared by both images, so the other view is repainted
                        // as well.
                        this.ForceRefresh(sender == controlA ? controlB : controlA);
                    }
                }
            }

            // The hover result is recomputed on every move, even during a drag. nearestClicked is
            // a separate object, so this does not disturb it.
            FindNearest(v, sender);
            ForceRefresh((Control)sender);
        }

        private void MouseDown(Object sender, MouseEventArgs e)
        {
            Vector2 v = new Vector2(e.Location);
            v = TransformWorldToLocal(v, sender);

            if (e.Button == MouseButtons.Left)
            {
                // A new line starts at the press point. With Shift held and at least one set
                // present, it joins the last set; otherwise it starts a new set.
                Line line = new Line(v);
                if (_linePairSets.Count > 0 && downShift)
                {
                    _linePairSets[_linePairSets.Count - 1].AddLine(line);
                    currentLinePairSet = _linePairSets[_linePairSets.Count - 1];
                }
                else
                {
                    currentLinePairSet = new LinePairSet(line);
                    _linePairSets.Add(currentLinePairSet);
                }
            }

            if (e.Button == MouseButtons.Right)
            {
                if (nearest.FoundLinePoint || nearest.FoundRectanglePoint)
                {
                    // Replacing nearest with a fresh object keeps the captured hit fixed while
                    // FindNearest keeps rewriting nearest.
                    nearestClicked = nearest;
                    nearest = new NearestObject();
                }
                else
                {
                    nearestClicked = null;
                }
            }
        }        

        /// <summary>
        /// Converts control pixel coordinates into image coordinates through that control's view
        /// matrix.
        /// </summary>
        private Vector2 TransformWorldToLocal(Vector2 v, object sender)
        {
            return transformer.TransformWorldToLocal(v, sender as Control);
        }

        /// <summary>
        /// Reuses the nearest object and keeps the closest line on the sender's side that lies
        /// within 10 units. A rectangle vertex wins only if it is closer than that line and also
        /// within 10. With a line at 6 and a vertex at 4, the vertex wins; with the vertex at 8,
        /// the line stays. Stale Line or Vertex fields remain, but only the Found flags mark them
        /// valid.
        /// </summary>
        private NearestObject FindNearest(Vector2 pos, object sender)
        {
            nearest.FoundLinePoint = false;
            nearest.FoundRectanglePoint = false;
            double distNearest = Double.MaxValue;
            bool p;
            double dist;
            foreach (LinePairSet linePairSet in _linePairSets)
            {
                foreach (Line line in (sender == controlA ? linePairSet.LinesOrig : linePairSet.LinesWarp))
                {
                    dist = line.GetDistance(pos, out p);
                    if (dist < 10 && dist < distNearest)
                    {
                        nearest.Line = line;
                        nearest.LinePairSet = linePairSet;
                        nearest.P = p;
                        nearest.FoundLinePoint = true;
                        distNearest = dist;
                    }
                }
            }
            if (rectangle.Visible)
            {
                RectangleMy.Vertices vertex;
                dist = rectangle.GetDistance(pos, out vertex);
                if (dist < distNearest && dist < 10)
                {
                    // The line flag is cleared so that callers checking FoundLinePoint first do
                    // not act on the line.
                    nearest.FoundLinePoint = false;
                    nearest.FoundRectanglePoint = true;
                    nearest.Vertex = vertex;
                }
            }
            return nearest;
        }

        /// <summary>
        /// Invalidate only queues a repaint, so calling it several times in one handler is cheap.
        /// </summary>
        private void ForceRefresh(Control control)
        {
            if (control != null)
            {
                control.Invalidate();
            }
        }
     
    }
}
