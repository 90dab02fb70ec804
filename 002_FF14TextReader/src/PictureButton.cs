/*
 * A PictureBox that acts as a button. A mouse down shows PressedImage and raises PressStart and
 * Press. When IsContinualPress is set, a timer keeps raising Press while the button is held, first
 * after ContinualStartInterval ms and then every ContinualActivateInterval ms. A mouse up restores
 * the base image and raises PressEnd. On the first paint the current Image is taken as the base
 * and a darkened gray copy is built, and Enabled then picks between the two. The press handlers,
 * the timer and StopContinual share isPressed, continualCount and pressedStartTime.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Timers;

namespace FF14TextReader
{
    /// <summary>
    /// ボタンとして動作するコントロール
    /// </summary>
    [DefaultEvent("Press")]
    public class PictureButton : PictureBox
    {
        /// <summary>ボタンが押下されているか</summary>
        bool isPressed;
        /// <summary>
        /// Number of Press events in the current press: 1 for the one raised on mouse down, then
        /// one more per timer tick.
        /// </summary>
        int continualCount;
        System.Timers.Timer continualTimer;

        Image baseImage;
        Image disabledImage;

        /// <summary>
        /// Cleared on the first paint, which captures the base image; an Image assigned after that
        /// is not taken as the base.
        /// </summary>
        bool isFirstView = true;

        /// <summary>Pressが押下されて経過した時間</summary>
        DateTime pressedStartTime = DateTime.MinValue;

        /// <summary>押下されたときに表示する画像</summary>
        public Image PressedImage { get; set; }

        
        /// <summary>連続押下されていることを示す値を取得する</summary>
        public bool IsContinualPressing;

        /// <summary>連続押下効果を付加するならtrue</summary>
        public bool IsContinualPress { get; set; }


        /// <summary>連続押下開始までのクリック間隔</summary>
        public int ContinualStartInterval { get; set; }

        /// <summary>連続押下有効となるまでの間隔</summary>
        public int ContinualActivateInterval { get; set; }

        /// <summary>押されたことを通知する</summary>
        public event EventHandler<PictureButtonEventArgs> Press;

        /// <summary>押し始められたことを通知する</summary>
        public event EventHandler<PictureButtonEventArgs> PressStart;

        /// <summary>押し終わったことを通知する</summary>
        public event EventHandler<PictureButtonEventArgs> PressEnd;

        /// <summary>
        /// 設定を初期化するコンストラクタ
        /// </summary>
        public PictureButton()
            : base()
        {
            PressedImage = null;
            IsContinualPress = false;
            ContinualStartInterval = 1000;
            ContinualActivateInterval = 100;
            
            // イベントを設定
            MouseDown += new MouseEventHandler(PictureButton_MouseDown);
            MouseUp += new MouseEventHandler(PictureButton_MouseUp);
            MouseMove += new MouseEventHandler(PictureButton_MouseMove);
            EnabledChanged += new EventHandler(PictureButton_EnabledChanged);

            continualTimer = new System.Timers.Timer();
            // Elapsed is raised on the UI thread, where the Press handlers and the press state
            // belong.
            continualTimer.SynchronizingObject = this;
            continualTimer.Elapsed += new ElapsedEventHandler(ContinualTimer_Elapsed);
            continualTimer.Enabled = false;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            if (isFirstView)
            {
                InterceptFirstView();
            }

            base.OnPaint(pe);
        }

        /// <summary>
        /// 初回表示時の挙動を傍受する
        /// </summary>
        private void InterceptFirstView()
        {
            // Runs once: the Image shown at that moment becomes baseImage and the source of the
            // dimmed copy, and the shown image then follows Enabled.
            isFirstView = false;
            baseImage = this.Image;
            CreateDisabledImage();
            UpdateImageByButtonStatus();
        }








        private void PictureButton_EnabledChanged(object sender, EventArgs e)
        {
            UpdateImageByButtonStatus();
        }

        /// <summary>
        /// ボタンのUI状態に応じて適切な描画を行い更新する
        /// </summary>
        private void UpdateImageByButtonStatus()
        {
            // Until a dimmed copy exists (before the first paint, or with no image) the Image is
            // left unchanged when Enabled changes.
            if (disabledImage != null)
            {
                Image = Enabled ? baseImage : disabledImage;
            }
        }

        /// <summary>
        /// 無効時に利用する画像を作る
        /// </summary>
        private void CreateDisabledImage()
        {
            if (disabledImage != null)
            {
                disabledImage.Dispose();
                disabledImage = null;
            }

            if (Image == null)
            {
                // 未選択の場合は画像を作らない
                return;
            }

            // マトリクスで輝度を落とす
            float changeingRate = 0.15f;
            float m00 = changeingRate;
            float m11 = changeingRate;
            float m22 = changeingRate;


            // Each output red, green and blue is 0.15 times the sum of the input red, green and
            // blue, so the picture turns dark gray while alpha is kept; white 255,255,255 becomes
            // about 115 in each channel.
            ColorMatrix cm = new ColorMatrix(
                new float[][]{
                        new float[]{m00, m00, m00, 0.0f, 0.0f},         // red
                        new float[]{m11, m11, m11, 0.0f, 0.0f},           // green
                        new float[]{m22, m22, m22, 0.0f, 0.0f},      // blue
                        new float[]{0.0f, 0.0f, 0.0f, 1.0f, 0.0f},      // opacity
                        new float[]{0.0f, 0.0f, 0.0f, 0.0f, 1.0f}});

            ImageAttributes ia = new ImageAttributes();
            ia.SetColorMatrix(cm);

            Bitmap newImage = new Bitmap(Image.Width, Image.Height);
            Graphics g = Graphics.FromImage(newImage);

            g.DrawImage(Image,
                        new Rectangle(0, 0, Image.Width, Image.Height),
                        0, 0, Image.Width, Image.Height,
                        GraphicsUnit.Pixel, ia);

            g.Dispose();
            ia.Dispose();

            disabledImage = newImage;
        }

 


        /// <summary>
        /// ボタンが押されたことにする
        /// </summary>
        public void ForcePress(bool isContinual)
        {
            // Goes through the same handler as a real left click at point 0,0, so PressStart,
            // Press and the repeat timer behave as they do for the mouse.
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
            PictureButton_MouseDown(this, e);
        }

        /// <summary>
        /// 強制的にボタンを離されたことにする
        /// </summary>
        public void ForcePressEnd(bool isContinual)
        {

            // Ends the press through the same path as a real release; if no press is active
            // nothing happens.
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
            PictureButton_MouseUp(this, e);
        }

        private void PictureButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Each press restarts the count and the clock that later Press and PressEnd events
            // report.
            continualCount = 1;
            pressedStartTime = DateTime.Now;

            isPressed = true;
            if (PressedImage != null)
            {
                Image = PressedImage;
            }

            if (IsContinualPress)
            {
                // The first repeat waits ContinualStartInterval ms; the Elapsed handler then
                // shortens the interval.
                continualTimer.Interval = ContinualStartInterval;
                continualTimer.Enabled = true;
                IsContinualPressing = true;
            }


            if (PressStart != null)
            {
                // PressStart and the first Press both carry count 1, zero elapsed time and the
                // mouse location.
                PressStart(this, new PictureButtonEventArgs(continualCount, new TimeSpan(0), e.Location));
            }
            if (Press != null)
            {
                Press(this, new PictureButtonEventArgs(continualCount, new TimeSpan(0), e.Location));
            }
        }





        /// <summary>
        /// Raised on the UI thread through the timer's SynchronizingObject, like MouseDown.
        /// </summary>
        private void ContinualTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // A tick queued before the release arrives after it; the press is over.
            if (!isPressed)
            {
                return;
            }
            // After the first tick the timer restarts with ContinualActivateInterval; with the
            // defaults 1000 and 100, Press is raised at 0 ms with count 1, near 1000 ms with count
            // 2, then about every 100 ms with counts 3, 4 and so on.
            if ( 1 == continualCount)
            {
                // 初回のため、タイマー間隔更新のために再度起動する
                continualTimer.Enabled = false;
                continualTimer.Interval = ContinualActivateInterval;
                continualTimer.Enabled = true;
            }

            continualCount++;
            TimeSpan span = DateTime.Now.Subtract(pressedStartTime);
            if (Press != null)
            {
                // Repeats report the time since the press began and no location.
                Press(this, new PictureButtonEventArgs(continualCount, span, Point.Empty));
            }
        }
        
        private void PictureButton_MouseUp(object sender, MouseEventArgs e)
        {
            StopContinual();
        }

        private void StopContinual()
        {
            // The guard makes PressEnd fire once per press, even if both MouseUp and ForcePressEnd
            // arrive.
            if (!isPressed)
            {
                return;
            }

            isPressed = false;
            continualTimer.Enabled = false;
            IsContinualPressing = false;
            // Puts back the base image in place of PressedImage; baseImage stays null until the
            // first paint.
            if (baseImage != null)
            {
                Image = baseImage;
            }

            if (PressEnd != null)
            {
                // PressEnd reports the final count and the whole duration of the press.
                TimeSpan span = DateTime.Now.Subtract(pressedStartTime);
                PressEnd(this, new PictureButtonEventArgs(continualCount, span, Point.Empty));
            }
        }

        private void PictureButton_MouseMove(object sender, MouseEventArgs e)
        {
        }
    }


}
