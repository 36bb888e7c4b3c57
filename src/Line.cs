/*
 * Models a line segment between endpoints P and Q that caches its direction vector PQ, its squared
 * length and the inverse of that. Setting P or Q through the properties refreshes the cache, while
 * Clone copies the cached values as they are. The line can also report which endpoint lies nearer
 * to a point and draw itself with that endpoint highlighted.
 */
using System;
using Utils.Mathematics;
using System.Windows.Forms;
using System.Drawing;
using System.Xml.Serialization;

namespace Morphing
{
    [XmlRoot("Line")]
	[Serializable]
	public class Line : ICloneable
    {
		#region Attributes
		[XmlAttribute()]
		private Vector2 _P;
		[XmlAttribute()]
		private Vector2 _Q;
		[XmlElement()]
		public Vector2 PQ;
		[XmlAttribute()]
		public double LengthSq;
		[XmlAttribute()]
		public double LengthSqInverse;
		#endregion

		#region Construtors
		/// <summary>
		/// Parameterless constructor for XML serialization; it leaves the cached values at their
		/// defaults until P or Q is assigned.
		/// </summary>
		public Line()
		{
		}

		public Line(Vector2 p, Vector2 q)
        {
            _P = p;
            _Q = q;
            RecomputeDirections();
        }

        /// <summary>
        /// Creates a degenerate line with both ends at p: its squared length is 0, so the inverse
        /// becomes positive infinity.
        /// </summary>
        public Line(Vector2 p)
            : this(p, p)
        { }
		#endregion

		#region Methods
		#region Public
		public Object Clone()
		{
			Line l = new Line(_P, _Q);
			l.LengthSq = LengthSq;
			l.LengthSqInverse = LengthSqInverse;
			l.PQ = PQ;
			return l;
		}

		/// <summary>
		/// Returns the distance to the nearer endpoint, comparing squared lengths so a square root
		/// is taken only once; a tie reports P. Example: P (0,0), Q (10,0) and pos (3,4) compare 25
		/// against 65, so P is true and 5 is returned.
		/// </summary>
		public double GetDistance(Vector2 pos, out bool P)
        {
            Vector2 PPrime = pos;
            PPrime.Subtract(_P);

            Vector2 QPrime = pos;
            QPrime.Subtract(_Q);

            double PPrimeSq = PPrime.LengthSq();
            double QPrimeSq = QPrime.LengthSq();

            if (PPrimeSq > QPrimeSq)
            {
                P = false;
                return QPrime.Length();
            }
            else
            {
                P = true;
                return PPrime.Length();
            }
        }

        /// <summary>
        /// When this line is the nearest one, the segment and its nearer endpoint are drawn in red.
        /// P is drawn as a square and Q as a circle, each 8 by 8 and centered by shifting them 4
        /// pixels.
        /// </summary>
        public void Render(Graphics g, Editor.NearestObject nearest, Brush brush)
        {
            Pen pen = new Pen(brush);
            pen.Width = 3;
            if (nearest.FoundLinePoint && nearest.Line == this)
            {
                pen.Color = Color.Red;

                g.DrawLine(pen, _P.ToPointF(), _Q.ToPointF());
                if (nearest.P)
                {
                    g.FillRectangle(Brushes.Red, new Rectangle((_P - new Vector2(4.0, 4.0)).ToPoint(), new Size(8, 8)));
                    g.FillEllipse(brush, new Rectangle((_Q - new Vector2(4.0, 4.0)).ToPoint(), new Size(8, 8)));
                }
                else
                {
                    g.FillRectangle(brush, new Rectangle((_P - new Vector2(4.0, 4.0)).ToPoint(), new Size(8, 8)));
                    g.FillEllipse(Brushes.Red, new Rectangle((_Q - new Vector2(4.0, 4.0)).ToPoint(), new Size(8, 8)));
                }
            }
            else
            {
                g.DrawLine(pen, _P.ToPointF(), _Q.ToPointF());
                g.FillRectangle(brush, new Rectangle((_P - new Vector2(4.0, 4.0)).ToPoint(), new Size(8, 8)));
                g.FillEllipse(brush, new Rectangle((_Q - new Vector2(4.0, 4.0)).ToPoint(), new Size(8, 8)));
            }

            pen.Dispose();
        }
		#endregion

		#region Private
        /// <summary>
        /// Must run after any change to P or Q; values written directly to the public PQ and
        /// LengthSq fields are not checked against the endpoints.
        /// </summary>
        public void RecomputeDirections()
        {
            PQ = Q - P;
            LengthSq = PQ.LengthSq();
            LengthSqInverse = 1.0 / LengthSq;
        }
		#endregion
		#endregion

		#region Properties
        public Vector2 P
        {
            get { return _P; }
            set { _P = value; RecomputeDirections(); }
        }

        public Vector2 Q
        {
            get { return _Q; }
            set { _Q = value; RecomputeDirections(); }
        }
		#endregion
	}
}
