using System;
using System.Drawing;
using System.Windows.Forms;

namespace hotkeytest
{
    public partial class FormSelect : Form
    {
        Form1 f;//Gives access to Form1
        bool ptsDone = false;
        Point pts = new Point();//Coordinates of first point clicked
        /// <summary>
        /// Always the top-left corner of rec, whichever way the mouse moved from the first point.
        /// </summary>
        Point recPt = new Point();//Coordinates when a rectangle already exists
        Bitmap screen;
        Rectangle rec = new Rectangle();
        Point lastPts = new Point(0,0);

        /// <summary>
        /// Calls Form Constructor to initialize component, bringing the object to the front and focus.
        /// </summary>
        /// <param name="fm"></param>
        public FormSelect(Form1 fm)//Form Constructor
        {
            f = fm;
            InitializeComponent();
            this.BringToFront();
            this.Focus();
        }

        private void FormSelect_Load(object sender, EventArgs e)
        {
            // The overlay and the capture both cover only the screen containing (0,0), so other
            // monitors stay uncovered.
            this.Location = new Point(0, 0);//(0,0) is top left, down and right are positive axis directions
            this.Width = Screen.GetBounds(new Point(0, 0)).Width;//Gets the bounds of the screen that contains (0,0), taskbar included
            this.Height = Screen.GetBounds(new Point(0, 0)).Height;//Same thing as above
            int width = Screen.GetBounds(new Point(0, 0)).Width;//Saves the screen width
            int height = Screen.GetBounds(new Point(0, 0)).Height;//Saves the screen height

            Bitmap b = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(b);
            // Load runs before the form is first shown, so the capture does not contain this
            // overlay.
            g.CopyFromScreen(0, 0, 0, 0, new Size(width, height));//Copies the screen from (0,0) to (0,0) to (width, height)
            g.Dispose();
            pictureBox.Image = b;//Puts the the screenshot copy as pictureBox Image so it appears on the screen
            // Kept unmarked so DrawRec can restore it to erase the previous outline.
            screen = b;
        }


        /// <summary>
        /// Takes a key typed, if it is an escape typed, the program will close the window form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormSelect_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Closing here never calls SetSelection, so the main form gets no selection.
            if (e.KeyChar == (char)Keys.Escape)//Escape is 27 in ASCII and as a key code
                Close();
        }

        /// <summary>
        /// Stores the given picture box coordinates as the first point of the selection.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void drawPoint(int x, int y)
        {
            Graphics g = Graphics.FromHwnd(pictureBox.Handle);//Creates graphics object from the window handle for the picture box area
            g.Dispose();
            // From now on MouseMove draws the outline and the next click finishes the selection.
            ptsDone = true;
            pts = new Point(x, y);
            
        }


        /// <summary>
        /// Takes a mouse click and starts the selection process by taking in the first coordinates
        /// After taking in the first, wait for user to select second point from mouse... runs a function for that.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBox_MouseClick(object sender, MouseEventArgs e)
        {
            if (!ptsDone)//If first point is not done, take the point at mouse coordinates
            {
                drawPoint(e.X, e.Y);
                timer.Start();
            }
            else if (ptsDone)//Else, finish the selection and pass it to the main form.
            {
                MessageBox.Show("Selection completed  ", "Completed", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // If the mouse has not moved since the first click, rec and recPt still hold their
                // starting values of zero.
                f.SetSelection(rec.Size, recPt);
                Close();
            }
            
        }


        /// <summary>
        /// Procedure that takes the mouse's x and y coordinates (e.X, e.Y)
        /// and draws a rectangle that is pre-drawn with the black pen outline
        /// that continues from the first point clicked and continues with
        /// coordinates from mouse using the DrawRec procedure.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBox_MouseMove(object sender, MouseEventArgs e)
        {

            if (ptsDone)
            {
                // Each branch builds a rectangle with positive width and height. For example,
                // first point (100,50) and mouse at (40,80) give corner (40,50) and size 60x30.
                // When the mouse shares a row or column with the first point, no branch matches
                // and rec keeps its last value.
                if (pts.Y < e.Y && pts.X < e.X)
                {
                    rec = new Rectangle(pts, new Size(e.X - pts.X, e.Y - pts.Y));
                    recPt = pts;
                }
                else if (pts.Y > e.Y && pts.X < e.X)
                {
                    rec = new Rectangle(new Point(pts.X, e.Y), new Size(e.X - pts.X, pts.Y - e.Y));
                    recPt = new Point(pts.X, e.Y);
                }
                else if (pts.Y > e.Y && pts.X > e.X)
                {
                    rec = new Rectangle(new Point(e.X, e.Y), new Size(pts.X - e.X, pts.Y - e.Y));
                    recPt = new Point(e.X, e.Y);
                }
                else if (pts.Y < e.Y && pts.X > e.X)
                {
                    rec = new Rectangle(new Point(e.X, pts.Y), new Size(pts.X - e.X, e.Y - pts.Y));
                    recPt = new Point(e.X, pts.Y);
                }
                DrawRec();
            }

        }

        /// <summary>
        /// Procedure that uses point coordinates to draw the area to be screenshotted
        /// </summary>
        private void DrawRec()
        {
            pictureBox.Image = screen;//Resets the image so it erases the previous rectangles that were once drawn
            drawPoint(pts.X, pts.Y);
            // The outline is drawn on the window, not the bitmap, so screen stays unmarked but any
            // repaint erases the outline.
            Graphics g = Graphics.FromHwnd(pictureBox.Handle);//Creates new graphic to the window of the picture box handle
            Pen recPen = new Pen(Color.Black);
            g.DrawRectangle(recPen, rec);
            g.Dispose();
            recPen.Dispose();
        }


        /// <summary>
        /// Redraws the selection rectangle on every timer tick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Redraws the outline that repaints of the picture box would otherwise wipe out.
            DrawRec();
        }

        /// <summary>
        /// Wired to Shown, Enter, Leave and MouseLeave to keep the overlay in front and focused, so
        /// Escape reaches KeyPress.
        /// </summary>
        private void FormSelect_Leave(object sender, EventArgs e)
        {
            this.BringToFront();//Brings selection form to front
            this.Focus();//Focus on this form, not the main form
        }
    }


}
