/*
 * Replacement for the author's Utils library, written from its callers in Morphing: a 2D vector
 * of doubles. Add, Subtract, Multiply, Normalize and MakePerpendicularCCW change the vector they
 * are called on.
 */
using System;
using System.Drawing;

namespace Utils.Mathematics
{
    [Serializable]
    public struct Vector2
    {
        public double X;
        public double Y;

        public static readonly Vector2 Empty = new Vector2(0.0, 0.0);
        public static readonly Vector2 E1 = new Vector2(1.0, 0.0);
        public static readonly Vector2 E2 = new Vector2(0.0, 1.0);

        public Vector2(double x, double y)
        {
            X = x;
            Y = y;
        }

        public Vector2(Point p)
            : this(p.X, p.Y)
        { }

        public static Vector2 operator +(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X + b.X, a.Y + b.Y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b)
        {
            return new Vector2(a.X - b.X, a.Y - b.Y);
        }

        public static Vector2 operator *(double s, Vector2 v)
        {
            return new Vector2(s * v.X, s * v.Y);
        }

        public static double Dot(Vector2 a, Vector2 b)
        {
            return a.X * b.X + a.Y * b.Y;
        }

        public double LengthSq()
        {
            return X * X + Y * Y;
        }

        public double Length()
        {
            return Math.Sqrt(LengthSq());
        }

        public void Add(Vector2 v)
        {
            X += v.X;
            Y += v.Y;
        }

        public void Subtract(Vector2 v)
        {
            X -= v.X;
            Y -= v.Y;
        }

        public void Multiply(double s)
        {
            X *= s;
            Y *= s;
        }

        /// <summary>
        /// Scales the vector to length 1; a vector of length 0 stays as it is.
        /// </summary>
        public void Normalize()
        {
            double length = Length();
            if (length > 0)
                Multiply(1.0 / length);
        }

        /// <summary>
        /// Turns the vector a quarter turn counter-clockwise: (x, y) becomes (-y, x).
        /// </summary>
        public void MakePerpendicularCCW()
        {
            double x = X;
            X = -Y;
            Y = x;
        }

        public Point ToPoint()
        {
            return new Point((int)Math.Round(X), (int)Math.Round(Y));
        }

        public PointF ToPointF()
        {
            return new PointF((float)X, (float)Y);
        }
    }
}
