/*
 * Lets the user pan and zoom the drawing of each registered control separately. Holding Ctrl and
 * dragging with the right button shifts that control's translation, and Ctrl with the mouse wheel
 * changes its scale. State for each control sits in three dictionaries keyed by the control, while
 * a single Ctrl flag is shared by all of them. Every change raises TransformChanged for the
 * affected control, and callers read the result back through the two transform methods or
 * GetMatrix.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Utils.Mathematics;

namespace Morphing
{
    public class ControlGraphicsTransformer
    {
        public delegate void TChanged(ControlGraphicsTransformer sender, Control control);
        public event TChanged TransformChanged;

        #region Variables
        /// <summary>
        /// The offset added after scaling when mapping local to world coordinates; a control gets
        /// an entry here only through AddControl.
        /// </summary>
        private Dictionary<Control, Vector2> translations = new Dictionary<Control, Vector2>();
        private Dictionary<Control, Vector2> scales = new Dictionary<Control, Vector2>();
        /// <summary>
        /// The cursor position from the previous MouseMove, so each drag step is the difference
        /// between two consecutive events.
        /// </summary>
        private Dictionary<Control, Vector2> lastMousePos = new Dictionary<Control, Vector2>();
        /// <summary>
        /// One Ctrl state for all registered controls, set by whichever control last received a key
        /// event.
        /// </summary>
        private bool controlKeyDown = false;
        #endregion

        #region Construtors
        public ControlGraphicsTransformer()
        {
        }
        #endregion

        #region Methods
        #region Public
        /// <summary>
        /// Registers a control with scale 1 and translation Vector2.Empty. Adding the same control
        /// again throws from Dictionary.Add, after its handlers have already been attached a second
        /// time.
        /// </summary>
        public void AddControl(Control control)
        {
            control.MouseWheel += new MouseEventHandler(MouseWheel);
            control.MouseMove += new MouseEventHandler(MouseMove);
            control.MouseEnter += new EventHandler(MouseEnter);
            control.KeyDown += new KeyEventHandler(KeyDown);
            control.KeyUp += new KeyEventHandler(KeyUp);
            Vector2 scale = new Vector2(1.0, 1.0);
            Vector2 translation = Vector2.Empty;
            translations.Add(control, translation);
            scales.Add(control, scale);
            lastMousePos.Add(control, Vector2.Empty);
        }
        #endregion

        private void KeyUp(object sender, KeyEventArgs e)
        {
            Control control = sender as Control;
            if (control != null)
            {
                // e.Control reports the modifier state after this key, so releasing Ctrl clears
                // the flag and restores the arrow cursor.
                controlKeyDown = e.Control;
                if (!controlKeyDown)
                    control.Cursor = Cursors.Arrow;
            }
        }

        private void KeyDown(object sender, KeyEventArgs e)
        {
            Control control = sender as Control;
            if (control != null)
            {
                controlKeyDown = e.Control;
                if (controlKeyDown)
                    control.Cursor = Cursors.SizeAll;
            }
        }

        private void MouseEnter(object sender, EventArgs e)
        {
            Control control = sender as Control;
            if (control != null)
            {
                // Key events go to the focused control, so focusing on hover lets a Ctrl press
                // reach KeyDown without a click first.
                control.Focus();
            }
        }

        private void MouseMove(object sender, MouseEventArgs e)
        {
            Control control = sender as Control;
            if (control != null)
            {
                Vector2 pos = new Vector2(e.Location);
                if (controlKeyDown && e.Button == MouseButtons.Right)
                {
                    // Example: a previous position of (100,50) and a current one of (104,47) give
                    // an offset of (4,-3), which is added to the translation so the content
                    // follows the pointer.
                    Vector2 offset = pos - lastMousePos[control];
                    translations[control] = translations[control] + offset;

                    Changed(control);
                }
                // This runs on every move, dragging or not, so the first drag step is measured
                // from the last hover position instead of jumping.
                lastMousePos[control] = pos;
            }
        }

        private void MouseWheel(object sender, MouseEventArgs e)
        {
            Control control = sender as Control;
            if (control != null)
                if (controlKeyDown)
                {
                    if (controlKeyDown)
                    {
                        // A standard wheel notch reports a Delta of 120, giving 120/2400 = 0.05
                        // per notch. Scale 1.0 becomes 1.05 when scrolling up and 0.95 when
                        // scrolling down, because the step is added rather than multiplied.
                        double factor = 1.0 / 2400.0;
                        Vector2 scaling = new Vector2(factor * e.Delta, factor * e.Delta);
                        
                        Vector2 scale = scales[control] + scaling;
                        // The floor of 0.01 keeps the scale positive, and TransformWorldToLocal
                        // divides by it.
                        scale.X = Math.Max(scale.X, 0.01);
                        scale.Y = Math.Max(scale.Y, 0.01);
                        scales[control] = scale;

                        Changed(control);
                    }
                }
        }

        private void Changed(Control control)
        {
            if (TransformChanged != null)
                TransformChanged(this, control);
        }

        /// <summary>
        /// Undoes TransformLocalToWorld by subtracting the translation and then dividing by the
        /// scale. With translation (10,20) and scale (2,2), world (30,40) maps to local (10,10),
        /// and that local point scaled and shifted back gives (30,40). A null or unregistered
        /// control yields Vector2.Empty.
        /// </summary>
        public Vector2 TransformWorldToLocal(Vector2 v, Control sender)
        {
            Vector2 t = Vector2.Empty;
            if (sender != null)
            {
                if (translations.ContainsKey(sender))
                {
                    t = v - translations[sender];
                    Vector2 sc = scales[sender];
                    t.X /= sc.X;
                    t.Y /= sc.Y;
                }
            }
            return t;
        }

        public Vector2 TransformLocalToWorld(Vector2 v, Control sender)
        {
            Vector2 t = Vector2.Empty;
            if (translations.ContainsKey(sender))
            {
                Vector2 sc = scales[sender];
                t = v;
                t.X *= sc.X;
                t.Y *= sc.Y;

                t = t + translations[sender];
            }
            return t;
        }

        /// <summary>
        /// Builds the same scale-then-translate mapping as a GDI+ matrix, with the scale on the
        /// diagonal and the translation as the offset. It returns null for a null or unregistered
        /// control.
        /// </summary>
        public Matrix GetMatrix(Control control)
        {
            Matrix m = null;
            if (control != null)
            {
                if (translations.ContainsKey(control))
                {
                    Vector2 trans = translations[control];
                    Vector2 scale = scales[control];
                    m = new Matrix((float)scale.X, 0.0f, 0.0f, (float)scale.Y, (float)trans.X, (float)trans.Y);
                    
                }
            }
            return m;
        }
        #endregion
    }
}
