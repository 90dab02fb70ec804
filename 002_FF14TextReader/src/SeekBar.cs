/*
 * Draws a horizontal bar whose filled part shows where Value lies between Min and Max, and lets
 * the user drag on it to pick a value. The track sits between the left and right margins and
 * between BarTop and BarBottom, with the filled part in BarActiveColor over BarInactiveColor. A
 * mouse down on the track starts a scrub and raises StartScrab; moves raise Scrab and mouse up
 * raises EndScrab. Each of these sets the value from the pointer's x position and repaints.
 * Setting Value from code repaints at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FF14TextReader
{
    /// <summary>
    /// シークバーを操作する
    /// </summary>
    public partial class SeekBar : UserControl
    {
        /// <summary>シークバーの上側マージン</summary>
        public int BarTop { get; set; }

        /// <summary>シークバーの下側マージン</summary>
        public int BarBottom { get; set; }

        /// <summary>
        /// Horizontal space left and right of the track; both start at 0.
        /// </summary>
        public int BarMarginLeft { get; set; }
        public int BarMarginRight { get; set; }

        long value;
        /// <summary>
        /// True from a mouse down on the track until the next mouse up; MouseMove only changes the
        /// value while it is set.
        /// </summary>
        bool isScrab;

        /// <summary>値</summary>
        public long Value
        {
            get
            {
                return value;
            }
            set
            {
                // Setting Value repaints at once; the value itself is not clamped, only the
                // drawing clamps it.
                this.value = value;
                UpdateView();
            }
        }

        /// <summary>最小値</summary>
        public long Min { get; set; }

        /// <summary>最大値</summary>
        public long Max { get; set; }

        /// <summary>バーがアクティブになった時の色</summary>
        public Color BarActiveColor { get; set; }

        /// <summary>バーが非アクティブになった時の色</summary>
        public Color BarInactiveColor { get; set; }

        /// <summary>スクラブ操作が開始したことを通知する</summary>
        public event EventHandler<GenericEventArgs> StartScrab;

        /// <summary>スクラブ操作中であることを通知する</summary>
        public event EventHandler<GenericEventArgs> Scrab;

        /// <summary>スクラブ操作が終了したことを通知する</summary>
        public event EventHandler<GenericEventArgs> EndScrab;


        public SeekBar()
            : base()
        {
            InitializeComponent();

            BarTop = 4;
            BarBottom = 12;

            BarActiveColor = Color.Red;
            BarInactiveColor = Color.Gray;

        }

        private void SeekBar_Paint(object sender, PaintEventArgs e)
        {
           DrawSeekBar(e);
        }

        private void UpdateView()
        {
            // Paints immediately through CreateGraphics instead of waiting for a Paint message,
            // and disposes that Graphics afterwards.
            PaintEventArgs e = new PaintEventArgs(CreateGraphics(), Bounds);
            DrawSeekBar(e);
            e.Graphics.Dispose();
        }

        private void DrawSeekBar(PaintEventArgs e)
        {
            // 描画用のビットマップ作成
            Bitmap bmp = new Bitmap(Width, Height);
            // The whole bar is composed on an off-screen bitmap and copied to the control in one
            // DrawImage call, so partly filled states are never shown.
            Graphics g = Graphics.FromImage(bmp);

            Brush backBrush = new SolidBrush(BackColor);
            g.FillRectangle(backBrush, e.ClipRectangle);
            backBrush.Dispose();

            //非アクティブの長方形を作ってBarInactiveColorで塗りつぶす
           Rectangle r = new Rectangle(BarMarginLeft, BarTop, Width - BarMarginLeft - BarMarginRight, BarBottom - BarTop);
           Brush brush = new SolidBrush(BarInactiveColor);
           g.FillRectangle(brush, r);
           brush.Dispose();

           //アクティブの長方形を作ってBarActiveColorで塗りつぶす
           // 値をベースに描画範囲を確定
           float currentFactor = (float)(Value-Min) / (float)(Max-Min);
           // Clamping makes a value below Min draw an empty bar and one above Max a full bar.
           // Example: width 261, no margins, Min 0, Max 1000 and Value 250 give a factor of 0.25
           // and an active width of 65 pixels.
           currentFactor = Math.Min(Math.Max(currentFactor, 0.0f), 1.0f);
           int covorBase = (int)(r.Width * currentFactor);
           Rectangle actR = new Rectangle(r.Left, r.Top, covorBase, r.Height);
           Brush bc = new SolidBrush(BarActiveColor);
           g.FillRectangle(bc, actR);
           bc.Dispose();

           //描画する
           e.Graphics.DrawImage(bmp, 0, 0);
           
           //終了処理
           g.Dispose();
           bmp.Dispose();
        }

        private void SeekBar_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a press within the horizontal margins starts a scrub.
            Rectangle r = new Rectangle(BarMarginLeft, 0, Width - BarMarginLeft - BarMarginRight, Bottom);
            if (r.Contains(e.X, e.Y))
            {
                // Maps x to a value: with the track 261 wide from x 0, Min 0 and Max 1000, x 130
                // gives about 0.498 and a value of 498.
                float factor = (float)(e.X - r.Left) / (float)(r.Right - r.Left);
                factor = Math.Min(Math.Max(factor, 0.0f), 1.0f);
                long newValue = (Min + (long)((Max - Min) * factor));
                // The field is written directly, so the setter's repaint is skipped and done once
                // after StartScrab; handlers already see the new Value.
                value = newValue;

                isScrab = true;
                if (StartScrab != null)
                {
                    StartScrab(this, new GenericEventArgs());
                }
                UpdateView();
            }
        }

        private void SeekBar_MouseMove(object sender, MouseEventArgs e)
        {
            if (isScrab)
            {
                Rectangle r = new Rectangle(BarMarginLeft, 0, Width - BarMarginLeft - BarMarginRight, Bottom);

                float factor = (float)(e.X - r.Left) / (float)(r.Right - r.Left);
                // Dragging past either end of the track pins the value at Min or Max, since the
                // pointer can move beyond the track while the button is held.
                factor = Math.Min(Math.Max(factor, 0.0f), 1.0f);
                long newValue = (Min + (long)((Max - Min) * factor));
                value = newValue;
                if (Scrab != null)
                {
                    Scrab(this, new GenericEventArgs());
                }
                UpdateView();
            }
        }

        private void SeekBar_MouseUp(object sender, MouseEventArgs e)
        {
            if (isScrab)
            {
                // Release keeps the last dragged value; EndScrab is raised only if a scrub began
                // on this control.
                isScrab = false;
                if (EndScrab != null)
                {
                    EndScrab(this, new GenericEventArgs());
                }
                UpdateView();
            }
        }
    }
}
