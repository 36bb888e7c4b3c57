/*
 * Models a resizable frame given by a corner point, a width and a height, and lets a mouse
 * position grab it. GetDistance finds the corner nearest the pointer, and the caller passes that
 * corner to MoveByVertex to resize the frame or to MoveAll to drag it whole. Both build the
 * corners through GetVertices, whose array order matches the Vertices values. Render draws the
 * frame only while Visible is set.
 */
using System;
using Utils.Mathematics;
using System.Drawing;
namespace Morphing
{
    public class RectangleMy
    {
        /// <summary>
        /// These values are used as indexes into the GetVertices array and into the distance list
        /// in GetDistance, so their order must match those arrays.
        /// </summary>
        public enum Vertices
        {
            BottomLeft = 0,
            BottomRight,
            TopRight,
            TopLeft,

        }
        public Vector2 BottomLeft;
        public double Width;
        public double Height;
        public bool Visible = false;

        public RectangleMy()
        {

        }

        public RectangleMy(Vector2 bottomLeft, double width, double heigth)
        {
            this.BottomLeft = bottomLeft;
            this.Width = width;
            this.Height = heigth;
        }

        /// <summary>
        /// Returns the distance to the nearest corner and reports that corner. On a tie the lower
        /// enum value wins, because the comparison is strict.
        /// </summary>
        public double GetDistance(Vector2 pos, out Vertices vertex)
        {
            var v1 = pos - this.BottomLeft;
            var v2 = pos - (this.BottomLeft + Width * Vector2.E1);
            var v3 = pos - (this.BottomLeft + Width * Vector2.E1 + Height * Vector2.E2);
            var v4 = pos - (this.BottomLeft + Height * Vector2.E2);

            var l1 = v1.Length();
            var l2 = v2.Length();
            var l3 = v3.Length();
            var l4 = v4.Length();

            var min = Double.MaxValue;
            vertex = Vertices.BottomLeft;
            var list = new double[] { l1, l2, l3, l4 };
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i] < min)
                {
                    vertex = (Vertices)i;
                    min = list[i];
                }
            }

            return min;
        }

        private Vector2[] GetVertices()
        {
            Vector2[] v = new Vector2[]{
                BottomLeft,
                BottomLeft + Width * Vector2.E1,
                BottomLeft + Width * Vector2.E1 + Height * Vector2.E2,
                BottomLeft + Height * Vector2.E2
            };
            return v;
        }

        /// <summary>
        /// Moves the grabbed corner onto the mouse position while the opposite corner stays put.
        /// BottomLeft shifts only on the axes where the grabbed corner sits on its side. Example:
        /// with BottomLeft (0,0), Width 100 and Height 50, dragging TopRight to (120,70) gives pos
        /// (20,20), so Width becomes 120 and Height becomes 70.
        /// </summary>
        public void MoveByVertex(Vector2 currentMousePos, Vertices vertex)
        {
            Vector2[] vertices = GetVertices();
            Vector2 pos = currentMousePos - vertices[(int)vertex];
            // A side that moves with BottomLeft stops 30 short of the opposite side.
            if (vertex == Vertices.BottomLeft || vertex == Vertices.TopLeft)
                pos.X = Math.Min(pos.X, Width - 30);
            if (vertex == Vertices.BottomLeft || vertex == Vertices.BottomRight)
                pos.Y = Math.Min(pos.Y, Height - 30);
            switch (vertex)
            {
                case Vertices.BottomLeft:
                    BottomLeft += pos;
                    Width -= pos.X;
                    Height -= pos.Y;
                    break;
                case Vertices.BottomRight:
                    Width += pos.X;
                    BottomLeft.Y += pos.Y;
                    Height -= pos.Y;
                    break;
                case Vertices.TopRight:
                    Width += pos.X;
                    Height += pos.Y;
                    break;
                case Vertices.TopLeft:
                    Width -= pos.X;
                    BottomLeft.X += pos.X;
                    Height += pos.Y;
                    break;
                default:
                    break;
            }
            // After any move, Width and Height are never below 30. This clamp leaves BottomLeft as
            // it is.
            Width = Math.Max(30, Width);
            Height = Math.Max(30, Height);
        }

        /// <summary>
        /// Shifts the whole frame so that the chosen corner lands on the mouse position, keeping
        /// its size.
        /// </summary>
        public void MoveAll(Vector2 currentMousePos, Vertices vertex)
        {
            Vector2[] vertices = GetVertices();
            Vector2 pos = currentMousePos - vertices[(int)vertex];
            BottomLeft += pos;
        }

        public void Render(Graphics g, Editor.NearestObject nearest)
        {
            if (!Visible)
                return;

            Pen pen;
            // The frame is drawn red when nearest reports a frame corner and dark green otherwise.
            if (nearest.FoundRectanglePoint)
                pen = new Pen(Color.Red);
            else
                pen = new Pen(Color.DarkGreen);
            pen.Width = 2;
            g.DrawRectangle(pen, (float)BottomLeft.X, (float)BottomLeft.Y,
                (float)Width, (float)Height);
            pen.Dispose();
        }
    }
}
