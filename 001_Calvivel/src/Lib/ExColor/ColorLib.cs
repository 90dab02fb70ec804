/*
 * Converts colors between System.Drawing.Color and four float models (RGBF, CMYK, HSV, HLS) whose
 * components lie in 0.0–1.0. ColorConverter only converts into or out of RGBF, so every other
 * conversion takes two steps through it; for example, CMYK.ToHSV runs CMYKToRGBF and then
 * RGBFToHSV. Each struct checks its components in its setters and throws ArgumentException when
 * one falls outside the range, which is why the converters clamp computed values with AdjustRange
 * before assigning them. The empty state is set only by each struct's private bool constructor
 * behind its Empty field, and every converter method turns an empty input into the target's Empty.
 * A struct made with default or new T() is not empty; it is a real all-zero color.
 */
using System;
using System.Linq;
using System.Drawing;

namespace Calvivel.Lib.ExColor
{
    /// <summary>
    /// 色データ変換クラス
    /// </summary>
    static class ColorConverter
    {
        /// <summary>
        /// RGBからRGBFへ変換
        /// </summary>
        /// <param name="rgb"></param>
        /// <returns></returns>
        public static RGBF RGBToRGBF(System.Drawing.Color rgb)
        {
            // Only Color.Empty itself counts as empty here. A fully transparent black such as
            // FromArgb(0, 0, 0, 0) is not empty and converts normally.
            if (rgb.IsEmpty == true)
            {
                return RGBF.Empty;
            }
            else
            {
                // Each 0–255 byte is divided by 255, so R = 51 becomes 0.2. The results always
                // fall within the setters' range, so no clamping is needed.
                return new RGBF
                {
                    A = rgb.A / 255.0f,
                    R = rgb.R / 255.0f,
                    G = rgb.G / 255.0f,
                    B = rgb.B / 255.0f
                };
            }
        }

        /// <summary>
        /// CMYKからRGBFへ変換
        /// </summary>
        /// <param name="cmyk"></param>
        /// <returns></returns>
        public static RGBF CMYKToRGBF(CMYK cmyk)
        {
            if (cmyk.IsEmpty == true)
            {
                return RGBF.Empty;
            }
            else
            {
                // Each channel is 1 − min(1, ink·(1 − K) + K): K darkens all three channels, and
                // the ink covers only what K leaves. With C = 0.5 and K = 0.2, 0.5·0.8 + 0.2 =
                // 0.6, so R = 0.4. Min and AdjustRange stop float rounding from producing a value
                // the setters would reject. Alpha is copied unchanged.
                return new RGBF
                {
                    A = cmyk.A,
                    R = AdjustRange(1.0f - Math.Min(1.0f, cmyk.C * (1.0f - cmyk.K) + cmyk.K), 0.0f, 1.0f),
                    G = AdjustRange(1.0f - Math.Min(1.0f, cmyk.M * (1.0f - cmyk.K) + cmyk.K), 0.0f, 1.0f),
                    B = AdjustRange(1.0f - Math.Min(1.0f, cmyk.Y * (1.0f - cmyk.K) + cmyk.K), 0.0f, 1.0f)
                };
            }
        }
        
        /// <summary>
        /// HSVからRGBFへ変換
        /// </summary>
        /// <param name="hsv"></param>
        /// <returns></returns>
        public static RGBF HSVToRGBF(HSV hsv)
        {
            if (hsv.IsEmpty == true)
            {
                return RGBF.Empty;
            }
            else
            {
                // Splits the hue circle into six 60° sectors by flooring H·6, so H = 0.25 gives 1.
                // H = 1.0 gives 6, which no branch names, so it takes the else branch like sector
                // 0. There f = 0 makes it the same red as H = 0.
                int lIndex = (int)Math.Floor(hsv.H * 6.0f);

                // f is the position inside the sector, from 0 up to but not including 1. p is the
                // lowest channel, q falls from V to p across the sector and t rises from p to V.
                // With V = 1, S = 1 and H = 0.25, this gives f = 0.5, p = 0, q = 0.5 and t = 0.5.
                float f = hsv.H * 6.0f - lIndex;
                float p = hsv.V * (1.0f - hsv.S);
                float q = hsv.V * (1.0f - hsv.S * f);
                float t = hsv.V * (1.0f - hsv.S * (1.0f - f));
                float r = 0.0f;
                float g = 0.0f;
                float b = 0.0f;

                // In each sector one channel is held at V, one at p, and the third moves along q
                // or t, depending on whether it is fading out or coming in.
                if (5 == lIndex)
                {
                    r = hsv.V;
                    g = p;
                    b = q;
                }
                else if (4 == lIndex)
                {
                    r = t;
                    g = p;
                    b = hsv.V;
                }
                else if (3 == lIndex)
                {
                    r = p;
                    g = q;
                    b = hsv.V;
                }
                else if (2 == lIndex)
                {
                    r = p;
                    g = hsv.V;
                    b = t;
                }
                else if (1 == lIndex)
                {
                    // The example H = 0.25, V = 1, S = 1 ends here with r = 0.5, g = 1, b = 0.
                    r = q;
                    g = hsv.V;
                    b = p;
                }
                else
                {
                    // Covers sector 0 and the H = 1.0 case: red is held at V while green rises
                    // along t.
                    r = hsv.V;
                    g = t;
                    b = p;
                }

                return new RGBF
                {
                    A = hsv.A,
                    R = AdjustRange(r, 0.0f, 1.0f),
                    G = AdjustRange(g, 0.0f, 1.0f),
                    B = AdjustRange(b, 0.0f, 1.0f)
                };
            }
        }
        
        /// <summary>
        /// HLSからRGBFへ変換
        /// </summary>
        /// <param name="hls"></param>
        /// <returns></returns>
        public static RGBF HLSToRGBF(HLS hls)
        {
            if (hls.IsEmpty == true)
            {
                return RGBF.Empty;
            }
            else
            {
                float r = 0.0f;
                float g = 0.0f;
                float b = 0.0f;

                // Zero saturation gives a gray with every channel equal to L. The formulas below
                // would also give L here, since temp1 = temp2 = L when S = 0.
                if (hls.S == 0)
                {
                    r = hls.L;
                    g = hls.L;
                    b = hls.L;
                }
                else
                {
                    // temp1 is the highest channel value and temp2 the lowest. temp2 = 2L − temp1
                    // keeps their mean at L. With L = 0.5 and S = 1, the L < 0.5 test fails, so
                    // temp1 = 0.5 + 1 − 0.5 = 1 and temp2 = 0.
                    float temp1 = hls.L < 0.5 ? hls.L * (1.0f + hls.S) : hls.L + hls.S - (hls.L * hls.S);
                    float temp2 = 2 * hls.L - temp1;

                    // All three channels share one trapezoid on a 0–6 hue scale: it rises over
                    // [0,1), stays at temp1 over [1,3), falls over [3,4) and stays at temp2 over
                    // [4,6]. Red shifts the hue by +2 (mod 6), so its top covers H·6 from 5 to 1
                    // around red. With H = 0, normHue = 2 and r = temp1.
                    float normHue = (hls.H * 6.0f + 2.0f) % 6.0f;
                    if (normHue < 1.0f)
                    {
                        r = temp2 + (temp1 - temp2) * normHue;
                    }
                    else if (normHue < 3.0f)
                    {
                        r = temp1;
                    }
                    else if (normHue < 4.0f)
                    {
                        r = temp2 + (temp1 - temp2) * (4 - normHue);
                    }
                    else
                    {
                        r = temp2;
                    }

                    // Green uses the hue unshifted, and needs no modulo because H·6 is at most 6.
                    // H = 0 starts the rising ramp at temp2, and H = 1 lands on the flat temp2
                    // part, so both ends give the same green.
                    normHue = (hls.H * 6.0f);
                    if (normHue < 1.0f)
                    {
                        g = temp2 + (temp1 - temp2) * normHue;
                    }
                    else if (normHue < 3.0f)
                    {
                        g = temp1;
                    }
                    else if (normHue < 4.0f)
                    {
                        g = temp2 + (temp1 - temp2) * (4 - normHue);
                    }
                    else
                    {
                        g = temp2;
                    }

                    // Blue shifts the hue by +4 (mod 6), so its top at temp1 covers H·6 in [3,5).
                    // For H = 0, normHue = 4, which gives b = temp2.
                    normHue = (hls.H * 6.0f + 4.0f) % 6.0f;
                    if (normHue < 1.0f)
                    {
                        b = temp2 + (temp1 - temp2) * normHue;
                    }
                    else if (normHue < 3.0f)
                    {
                        b = temp1;
                    }
                    else if (normHue < 4.0f)
                    {
                        b = temp2 + (temp1 - temp2) * (4 - normHue);
                    }
                    else
                    {
                        b = temp2;
                    }
                }

                return new RGBF
                {
                    A = hls.A,
                    R = AdjustRange(r, 0.0f, 1.0f),
                    G = AdjustRange(g, 0.0f, 1.0f),
                    B = AdjustRange(b, 0.0f, 1.0f)
                };
            }
        } 
        
        /// <summary>
        /// RGBFからRGBへ変換
        /// </summary>
        /// <param name="rgbf"></param>
        /// <returns></returns>
        public static System.Drawing.Color RGBFToRGB(RGBF rgbf)
        {
            if (rgbf.IsEmpty == true)
            {
                return System.Drawing.Color.Empty;
            }
            else
            {
                // Multiplying by 255 and casting truncates toward zero, so 0.5 becomes 127.5 and
                // then 127. Components in 0–1 keep every argument within FromArgb's 0–255.
                return System.Drawing.Color.FromArgb(
                    (int)(rgbf.A * 255.0f),
                    (int)(rgbf.R * 255.0f),
                    (int)(rgbf.G * 255.0f),
                    (int)(rgbf.B * 255.0f));
            }
        }

        /// <summary>
        /// RGBFからCMYKへの変換
        /// </summary>
        /// <param name="rgbf"></param>
        /// <returns></returns>
        public static CMYK RGBFToCMYK(RGBF rgbf)
        {
            if(rgbf.IsEmpty == true)
            {
                return CMYK.Empty;
            }
            else
            {
                // K is the smallest complement, 1 minus the brightest channel. For R = 1, G = 0.5,
                // B = 0, K = 0, and the lines below give C = 0, M = 0.5, Y = 1.
                float k = AdjustRange(Math.Min(1.0f - rgbf.R, Math.Min(1.0f - rgbf.G, 1.0f - rgbf.B)), 0.0f, 1.0f);

                // When K = 1 (pure black) the formula would divide by zero, so C, M and Y are set
                // to 0 instead.
                return new CMYK
                {
                    A = rgbf.A,
                    C = (k < 1.0f) ? AdjustRange((1.0f - rgbf.R - k) / (1.0f - k), 0.0f, 1.0f) : 0.0f,
                    M = (k < 1.0f) ? AdjustRange((1.0f - rgbf.G - k) / (1.0f - k), 0.0f, 1.0f) : 0.0f,
                    Y = (k < 1.0f) ? AdjustRange((1.0f - rgbf.B - k) / (1.0f - k), 0.0f, 1.0f) : 0.0f,
                    K = k
                };
            }
        }
        
        /// <summary>
        /// RGBFからHSVへの変換
        /// </summary>
        /// <param name="rgbf"></param>
        /// <returns></returns>
        public static HSV RGBFToHSV(RGBF rgbf)
        {
            if (rgbf.IsEmpty == true)
            {
                return HSV.Empty;
            }
            else
            {
                // max and min of the three channels. Their difference gives both the saturation
                // and the scale for the hue offsets below.
                float max = Math.Max(Math.Max(rgbf.R, rgbf.G), rgbf.B);
                float min = Math.Min(Math.Min(rgbf.R, rgbf.G), rgbf.B);
                float diff = max - min;

                float h = diff;
                float s = 0.0f;
                float v = 0.0f;

                // Zero spread means a gray, whose hue is undefined, so 0 is used.
                if (0.0f == diff)
                {
                    h = 0.0f;
                }
                else if (max == rgbf.R)
                {
                    // With red highest, (G − B)/diff lies in [−1,1]. Adding 6 and taking % 6 moves
                    // negative values to the top of the circle. For R = 1, G = 0, B = 0.5: diff =
                    // 1, −0.5 + 6 = 5.5, and 5.5/6 ≈ 0.9167. If red and green tie for highest,
                    // this branch wins.
                    h = ((rgbf.G - rgbf.B) / diff + 6.0f) % 6.0f / 6.0f;
                }
                else if (max == rgbf.G)
                {
                    // With green highest, the +2 offset puts the hue at H·6 in [1,3], centred on
                    // green at 2.
                    h = ((rgbf.B - rgbf.R) / diff + 2.0f) / 6.0f;
                }
                else
                {
                    // With blue highest, the +4 offset puts the hue at H·6 in [3,5], centred on
                    // blue at 4.
                    h = ((rgbf.R - rgbf.G) / diff + 4.0f) / 6.0f;
                }

                // Saturation is diff/max. Black has max = 0, which would give 0/0, so it is set to
                // 0.
                s = (0.0f == max) ? 0.0f : diff / max;
                v = max;

                return new HSV
                {
                    A = rgbf.A,
                    H = AdjustRange(h, 0.0f, 1.0f),
                    S = AdjustRange(s, 0.0f, 1.0f),
                    V = AdjustRange(v, 0.0f, 1.0f)
                };
            }
        }
        
        /// <summary>
        /// RGBFからHLSへの変換
        /// </summary>
        /// <param name="rgbf"></param>
        /// <returns></returns>
        public static HLS RGBFToHLS(RGBF rgbf)
        {
            if (rgbf.IsEmpty == true)
            {
                return HLS.Empty;
            }
            else
            {
                // This goes through an 8-bit Color, so the result is rounded to 1/255 steps first.
                // GetHue returns degrees from 0 up to but not including 360, which divided by 360
                // fall in the H range. GetBrightness and GetSaturation return HSL lightness and
                // saturation.
                System.Drawing.Color tmp = RGBFToRGB(rgbf);
                return new HLS
                {
                    A = rgbf.A,
                    H = tmp.GetHue() / 360,
                    S = tmp.GetSaturation(),
                    L = tmp.GetBrightness()
                };
            }
        }

        /// <summary>
        /// 値の境界範囲調整関数
        /// </summary>
        private static float AdjustRange(float value, float min, float max)
        {
            // Clamps value to [min, max]: (1.2, 0, 1) gives 1.0 and (−0.01, 0, 1) gives 0.0. Every
            // caller in ColorConverter passes 0 and 1.
            float tmp = value;
            float min_tmp = min;
            float max_tmp = max;
            if(min_tmp > max_tmp)
            {
                max_tmp = min;
            }
            if(tmp < min)
            {
                tmp = min;
            }
            if(tmp > max)
            {
                tmp = max;
            }

            return tmp;
        }
    }

    /// <summary>
    /// RGB色空間データ(小数表現用)
    /// 各成分のデータ範囲は 0.0 以上～1.0 以下
    /// </summary>
    struct RGBF
    {
        #region フィールド
        private float a;
        float r, g, b;
        /// <summary>
        /// Only the private constructor sets this to true, and no setter changes it, so only Empty
        /// and copies of it are empty.
        /// </summary>
        private bool isEmpty ;
        #endregion

        #region プロパティ
        /// <summary>
        /// The sentinel each converter returns for an empty input. Test for it with IsEmpty or
        /// Equals rather than by component values, since a non-empty default instance also holds
        /// all zeros.
        /// </summary>
        public static RGBF Empty = new RGBF(true);

        /// <summary>
        /// 半透明度成分を0.0以上～1.0以下の範囲の値で取得・設定します
        /// </summary>
        public float A { 
            get {return this.a; } 
            set { 
                // This check is repeated in every component setter of all four structs. Any value
                // outside [0,1] throws, so a converter must clamp before assigning.
                if(value < 0.0f || 1.0f < value)
                {
                    throw new ArgumentException();
                }
                this.a = value;
            } 
        }

        /// <summary>
        /// 赤成分(Red)を0.0以上～1.0以下の範囲の値で取得・設定します
        /// </summary>
        public float R {
            get { return this.r; }
            set {
                if(value < 0.0f || 1.0f < value)
                {
                    throw new ArgumentException();
                }
                this.r = value;
            }
        }

        /// <summary>
        /// 緑成分(Green)を0.0以上～1.0以下の範囲の値で取得・設定します
        /// </summary>
        public float G
        {
            get { return this.g; }
            set {
                if (value < 0.0f || 1.0f < value)
                {
                    throw new ArgumentException();
                }
                this.g = value;
            }
        }

        /// <summary>
        /// 青成分を(Blue)を0.0以上～1.0以下の範囲の値で取得・設定します
        /// </summary>
        public float B
        {
            get { return this.b; }
            set {
                if(value < 0.0f || 1.0f < value)
                {
                    throw new ArgumentException();
                }
                this.b = value; }
        }

        /// <summary>
        /// 初期化状態かどうかを取得します
        /// </summary>
        public bool IsEmpty
        {
            get { return this.isEmpty; }
        }
        #endregion

        #region コンストラクタ
        /// <summary>
        /// Whatever the argument, the instance is marked empty and all components are set to zero.
        /// </summary>
        private RGBF(bool isEmpty)
        {
            this.a = 0.0f;
            this.r = 0.0f;
            this.g = 0.0f;
            this.b = 0.0f;
            this.isEmpty = true;
        }
        #endregion

        #region オーバーライド関連
        /// <summary>
        /// F2 formats with two decimals in the current culture, so the decimal separator can
        /// change.
        /// </summary>
        public override string ToString()
        {
            return "[A=" + this.A.ToString("F2") + ", R=" + this.R.ToString("F2") + ", G=" + this.G.ToString("F2") + ", B=" + this.B.ToString("F2") + "]";
        }

        /// <summary>
        /// An empty argument equals only an empty instance, whatever the components hold. Otherwise
        /// both must be non-empty and all four floats exactly equal, so values that differ only by
        /// rounding compare unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool ans = false;

            if((null != obj) && (obj is RGBF))
            {
                RGBF tmp = (RGBF)obj;
                if (tmp.IsEmpty == true)
                {
                    ans = this.IsEmpty;
                }
                else if ((this.IsEmpty != true) && (tmp.A == this.A) && (tmp.R == this.R) && (tmp.G == this.G) && (tmp.B == this.B))
                {
                    ans = true;
                }
            }

            return ans;
        }
 
        public override int GetHashCode()
        {
 	        return base.GetHashCode();
        }
        #endregion

    }

    /// <summary>
    /// CMYK 色空間データ
    /// 各成分のデータ範囲は 0.0 以上～1.0 以下
    /// </summary>
    public struct CMYK
    {
        #region フィールド
        private float a;
        float c, m, y, k;
        private bool isEmpty;
        #endregion

        #region プロパティ
        /// <summary>
        /// CMYK's empty sentinel. Every converter that produces CMYK returns it for an empty input.
        /// </summary>
        public static CMYK Empty = new CMYK(true);

        /// <summary>
        /// 半透明度成分(Alpha)を0.0以上～1.0以下の範囲の値で取得・設定します
        /// </summary>
        public float A
        {
            get { return this.a; }
            set {
                if(value < 0.0f || 1.0f < value)
                {
                    throw new ArgumentException();
                }
                this.a = value;
            }
        }

        /// <summary>
        /// 水色成分(Cyan)を0.0以上～1.0以下の範囲の値で取得・設定します
        /// </summary>
        public float C
        {
            get { return this.c; }
            set
            {
                if (value < 0.0f || 1.0f < value)
                {
                    throw new ArgumentException();
                }
                this.c = value;
            }
        }

        /// <summary>
        /// 赤紫成分(Magenta)を0.0以上～1.0以下の範囲の値で取得・設定します
        /// </summary>
        public float M
        {
            get { return this.m; }
            set
            {
                if (value < 0.0f || 1.0f < value)
                {
                    throw new ArgumentException();
                }
                this.m = value;
            }
        }

        /// <summary>
        /// 黄色成分(Yellow)を0.0以上～1.0以下の範囲の値で取得・設定します
        /// </summary>
        public float Y
        {
            get { return this.y; }
            set
            {
                if (value < 0.0f || 1.0f < value)
                {
                    throw new ArgumentException();
                }
                this.y = value;
            }
        }

        /// <summary>
        /// 黒成分(Black)を0.0以上～1.0以下の範囲の値で取得・設定します
        /// </summary>
        public float K
        {
            get { return this.k; }
            set
            {
                if (value < 0.0f || 1.0f < value)
                {
                    throw new ArgumentException();
                }
                this.k = value;
            }
        }

        /// <summary>
        /// 初期化状態かどうかを取得します
        /// </summary>
        public bool IsEmpty
        {
            get{ return this.isEmpty; }
        }
        #endregion

        #region コンストラクタ
        private CMYK(bool isEmpty)
        {
            this.a = 0.0f;
            this.c = 0.0f;
            this.m = 0.0f;
            this.y = 0.0f;
            this.k = 0.0f;
            this.isEmpty = true;
        }

        /// <summary>
        /// An empty Color converts to CMYK.Empty, so this instance is empty too.
        /// </summary>
        public CMYK(global::System.Drawing.Color rgb)
        {
            CMYK tmp = ColorConverter.RGBFToCMYK(ColorConverter.RGBToRGBF(rgb));
            this.a = tmp.A;
            this.c = tmp.C;
            this.m = tmp.M;
            this.y = tmp.Y;
            this.k = tmp.K;
            this.isEmpty = tmp.IsEmpty;
        }

        /// <summary>
        /// FromArgb(r, g, b) uses alpha 255, so A = 1. It throws ArgumentException if any argument
        /// is outside 0–255. Such a color is never Color.Empty, so marking it non-empty matches the
        /// conversion.
        /// </summary>
        public CMYK(int r, int g, int b)
        {
            CMYK tmp = ColorConverter.RGBFToCMYK(ColorConverter.RGBToRGBF(System.Drawing.Color.FromArgb(r, g, b)));
            this.a = tmp.A;
            this.c = tmp.C;
            this.m = tmp.M;
            this.y = tmp.Y;
            this.k = tmp.K;
            this.isEmpty = false;
        }

        /// <summary>
        /// Alpha goes through the same byte-to-float scaling, so a = 128 gives A ≈ 0.502.
        /// </summary>
        public CMYK(int a, int r, int g, int b)
        {
            CMYK tmp = ColorConverter.RGBFToCMYK(ColorConverter.RGBToRGBF(System.Drawing.Color.FromArgb(a, r, g, b)));
            this.a = tmp.A;
            this.c = tmp.C;
            this.m = tmp.M;
            this.y = tmp.Y;
            this.k = tmp.K;
            this.isEmpty = false;
        }

        /// <summary>
        /// Converts HLS to RGBF and then to CMYK. An empty HLS comes out as an empty CMYK.
        /// </summary>
        public CMYK(HLS hls)
        {
            CMYK tmp = ColorConverter.RGBFToCMYK(ColorConverter.HLSToRGBF(hls));
            this.a = tmp.A;
            this.c = tmp.C;
            this.m = tmp.M;
            this.y = tmp.Y;
            this.k = tmp.K;
            this.isEmpty = tmp.IsEmpty;
        }

        public CMYK(HSV hsv)
        {
            CMYK tmp = ColorConverter.RGBFToCMYK(ColorConverter.HSVToRGBF(hsv));
            this.a = tmp.A;
            this.c = tmp.C;
            this.m = tmp.M;
            this.y = tmp.Y;
            this.k = tmp.K;
            this.isEmpty = tmp.IsEmpty;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// Both steps pass the empty state along, so an empty CMYK returns Color.Empty.
        /// </summary>
        public global::System.Drawing.Color ToRGB()
        {
            return ColorConverter.RGBFToRGB(ColorConverter.CMYKToRGBF(this));
        }

        /// <summary>
        /// The HLS step goes through an 8-bit Color, so this result is rounded more than ToHSV's.
        /// </summary>
        public HLS ToHLS()
        {
            return ColorConverter.RGBFToHLS(ColorConverter.CMYKToRGBF(this));
        }

        public HSV ToHSV()
        {
            return ColorConverter.RGBFToHSV(ColorConverter.CMYKToRGBF(this));
        }

        public override string ToString()
        {
            return "[A=" + this.A.ToString("F2") + ", C=" + this.C.ToString("F2") + ", M=" + this.M.ToString("F2") + ", Y=" + this.Y.ToString("F2") + ", K=" + this.K.ToString("F2") + "]";
        }

        /// <summary>
        /// Follows the same equality rule as RGBF: empty equals only empty, otherwise exact
        /// equality of all five components.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool ans = false;

            if ((null != obj) && (obj is CMYK))
            {
                CMYK tmp = (CMYK)obj;
                if (tmp.IsEmpty == true)
                {
                    ans = this.IsEmpty;
                }
                else if ((this.IsEmpty != true) && (tmp.A == this.A) && (tmp.C == this.C) && (tmp.M == this.M) && (tmp.Y == this.Y) && (tmp.K == this.K))
                {
                    ans = true;
                }
            }

            return ans;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }

    /// <summary>
    /// HSV 色空間データ
    /// 各成分のデータ範囲は 0.0 以上～1.0 以下.
    /// </summary>
    public struct HSV
    {
        #region フィールド
        private float a;
        float h;
        float s;
        float v;
        private bool isEmpty;
        #endregion

        #region プロパティ
        public static HSV Empty = new HSV(true);

        /// <summary>
        /// 半透明度成分(Alpha)を0.0以上～1.0以下の範囲の値で取得・設定します
        /// </summary>
        public float A
        {
            get { return this.a; }
            set
            {
                if (value < 0.0f || 1.0f < value)
                {
                    throw new ArgumentException();
                }
                this.a = value;
            }
        }

        /// <summary>
        /// 色相成分(Hue)を0.0以上～1.0以下の範囲の値で取得・設定します
        /// </summary>
        public float H
        {
            get { return this.h; }
            set
            {
                if (value < 0.0f || 1.0f < value)
                {
                    throw new ArgumentException();
                }
                this.h = value;
            }
        }

        /// <summary>
        /// 彩度成分(Saturation)を0.0以上～1.0以下の範囲の値で取得・設定します
        /// </summary>
        public float S
        {
            get { return this.s; }
            set
            {
                if (value < 0.0f || 1.0f < value)
                {
                    throw new ArgumentException();
                }
                this.s = value;
            }
        }

        /// <summary>
        /// 明度成分((Value)を0.0以上～1.0以下の範囲の値で取得・設定します
        /// </summary>
        public float V
        {
            get { return this.v; }
            set
            {
                if (value < 0.0f || 1.0f < value)
                {
                    throw new ArgumentException();
                }
                this.v = value;
            }
        }

        /// <summary>
        /// 初期化状態かどうかを取得します
        /// </summary>
        public bool IsEmpty
        {
            get { return this.isEmpty; }
        }
        #endregion

        #region コンストラクタ
        private HSV(bool isEmpty)
        {
            this.a = 0.0f;
            this.h = 0.0f;
            this.s = 0.0f;
            this.v = 0.0f;
            this.isEmpty = true;
        }

        /// <summary>
        /// Color.Empty gives an empty HSV. Any other color is converted through RGBF.
        /// </summary>
        public HSV(System.Drawing.Color rgb)
        {
            HSV tmp = ColorConverter.RGBFToHSV(ColorConverter.RGBToRGBF(rgb));
            this.a = tmp.A;
            this.h = tmp.H;
            this.s = tmp.S;
            this.v = tmp.V;
            this.isEmpty = tmp.IsEmpty;
        }

        /// <summary>
        /// As in CMYK, FromArgb throws for values outside 0–255 and sets alpha to 255.
        /// </summary>
        public HSV(int r, int g, int b)
        {
            HSV tmp = ColorConverter.RGBFToHSV(ColorConverter.RGBToRGBF(System.Drawing.Color.FromArgb(r, g, b)));
            this.a = tmp.A;
            this.h = tmp.H;
            this.s = tmp.S;
            this.v = tmp.V;
            this.isEmpty = false;
        }

        public HSV(int a, int r, int g, int b)
        {
            HSV tmp = ColorConverter.RGBFToHSV(ColorConverter.RGBToRGBF(System.Drawing.Color.FromArgb(a, r, g, b)));
            this.a = tmp.A;
            this.h = tmp.H;
            this.s = tmp.S;
            this.v = tmp.V;
            this.isEmpty = false;
        }

        /// <summary>
        /// Converts CMYK to RGBF and then to HSV, so an empty CMYK gives an empty HSV.
        /// </summary>
        public HSV(CMYK cmyk)
        {
            HSV tmp = ColorConverter.RGBFToHSV(ColorConverter.CMYKToRGBF(cmyk));
            this.a = tmp.A;
            this.h = tmp.H;
            this.s = tmp.S;
            this.v = tmp.V;
            this.isEmpty = tmp.IsEmpty;
        }

        public HSV(HLS hls)
        {
            HSV tmp = ColorConverter.RGBFToHSV(ColorConverter.HLSToRGBF(hls));
            this.a = tmp.A;
            this.h = tmp.H;
            this.s = tmp.S;
            this.v = tmp.V;
            this.isEmpty = tmp.IsEmpty;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// Converts HSV to RGBF and then to an 8-bit Color, truncating each channel.
        /// </summary>
        public System.Drawing.Color ToRGB()
        {
            return ColorConverter.RGBFToRGB(ColorConverter.HSVToRGBF(this));
        }

        public HLS ToHLS()
        {
            return ColorConverter.RGBFToHLS(ColorConverter.HSVToRGBF(this));
        }

        public CMYK ToCMYK()
        {
            return ColorConverter.RGBFToCMYK(ColorConverter.HSVToRGBF(this));
        }

        public override string ToString()
        {
            // Prints H both as a fraction and in degrees, so H = 0.25 shows as "0.25(90.00)".
            return "[A=" + this.A.ToString("F2") + ", H=" + this.H.ToString("F2") + "(" + (this.H * 360.0f).ToString("F2") + "), S=" + this.S.ToString("F2") + ", V=" + this.V.ToString("F2") + "]";
        }

        /// <summary>
        /// An empty argument equals only an empty instance. Otherwise A, H, S and V must match
        /// exactly.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool ans = false;

            if ((null != obj) && (obj is HSV))
            {
                HSV tmp = (HSV)obj;
                if (tmp.IsEmpty == true)
                {
                    ans = this.IsEmpty;
                }
                else if ((this.IsEmpty != true) && (tmp.A == this.A) && (tmp.H == this.H) && (tmp.S == this.S) && (tmp.V == this.V))
                {
                    ans = true;
                }
            }

            return ans;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }

    /// <summary>
    /// HLS色空間データ
    /// 各成分のデータ範囲は 0.0 以上～1.0 以下
    /// </summary>
    public struct HLS
    {
        #region フィールド
        private float a;
        float h;
        float l;
        float s;
        private bool isEmpty;
        #endregion

        #region プロパティ
        public static HLS Empty = new HLS(true);

        /// <summary>
        /// 半透明度成分(Alpha)を0.0以上～1.0以下の範囲の値で取得・設定します
        /// </summary>
        public float A
        {
            get { return this.a; }
            set
            {
                if (value < 0.0f || 1.0f < value)
                {
                    throw new ArgumentException();
                }
                this.a = value;
            }
        }

        /// <summary>
        /// 色相成分(Hue)を0.0以上～1.0以下の範囲の値で取得・設定します
        /// </summary>
        public float H
        {
            get { return this.h; }
            set
            {
                if (value < 0.0f || 1.0f < value)
                {
                    throw new ArgumentException();
                }
                this.h = value;
            }
        }

        /// <summary>
        /// 輝度成分(Lightness)を0.0以上～1.0以下の範囲の値で取得・設定します
        /// </summary>
        public float L
        {
            get { return this.l; }
            set
            {
                if (value < 0.0f || 1.0f < value)
                {
                    throw new ArgumentException();
                }
                this.l = value;
            }
        }

        /// <summary>
        /// 彩度成分(Saturation)を0.0以上～1.0以下の範囲の値で取得・設定します
        /// </summary>
        public float S
        {
            get { return this.s; }
            set
            {
                if (value < 0.0f || 1.0f < value)
                {
                    throw new ArgumentException();
                }
                this.s = value;
            }
        }

        /// <summary>
        /// 初期化状態かどうかを取得します
        /// </summary>
        public bool IsEmpty
        {
            get { return this.isEmpty; }
        }
        #endregion

        #region コンストラクタ
        private HLS(bool isEmpty)
        {
            this.a = 0.0f;
            this.h = 0.0f;
            this.l = 0.0f;
            this.s = 0.0f;
            this.isEmpty = true;
        }

        /// <summary>
        /// Empty in gives empty out. Otherwise H, L and S come from the GDI+ hue, brightness and
        /// saturation of the color.
        /// </summary>
        public HLS(System.Drawing.Color rgb)
        {
            HLS tmp = ColorConverter.RGBFToHLS(ColorConverter.RGBToRGBF(rgb));
            this.a = tmp.A;
            this.h = tmp.H;
            this.l = tmp.L;
            this.s = tmp.S;
            this.isEmpty = tmp.IsEmpty;
        }

        /// <summary>
        /// FromArgb uses alpha 255 here and throws outside 0–255.
        /// </summary>
        public HLS(int r, int g, int b)
        {
            HLS tmp = ColorConverter.RGBFToHLS(ColorConverter.RGBToRGBF(System.Drawing.Color.FromArgb(r, g, b)));
            this.a = tmp.A;
            this.h = tmp.H;
            this.l = tmp.L;
            this.s = tmp.S;
            this.isEmpty = false;
        }

        public HLS(int a, int r, int g, int b)
        {
            HLS tmp = ColorConverter.RGBFToHLS(ColorConverter.RGBToRGBF(System.Drawing.Color.FromArgb(a, r, g, b)));
            this.a = tmp.A;
            this.h = tmp.H;
            this.l = tmp.L;
            this.s = tmp.S;
            this.isEmpty = false;
        }

        public HLS(HSV hsv)
        {
            HLS tmp = ColorConverter.RGBFToHLS(ColorConverter.HSVToRGBF(hsv));
            this.a = tmp.A;
            this.h = tmp.H;
            this.l = tmp.L;
            this.s = tmp.S;
            this.isEmpty = tmp.IsEmpty;
        }

        /// <summary>
        /// Converts CMYK to RGBF and then to HLS, so it is rounded to 8-bit steps like every
        /// conversion into HLS.
        /// </summary>
        public HLS(CMYK cmyk)
        {
            HLS tmp = ColorConverter.RGBFToHLS(ColorConverter.CMYKToRGBF(cmyk));
            this.a = tmp.A;
            this.h = tmp.H;
            this.l = tmp.L;
            this.s = tmp.S;
            this.isEmpty = tmp.IsEmpty;
        }
        #endregion

        #region メソッド
        public System.Drawing.Color ToRGB()
        {
            // HLSToRGBF builds the channels with the trapezoid, and RGBFToRGB then truncates each
            // to a byte.
            return ColorConverter.RGBFToRGB(ColorConverter.HLSToRGBF(this));
        }

        public HSV ToHSV()
        {
            return ColorConverter.RGBFToHSV(ColorConverter.HLSToRGBF(this));
        }

        public CMYK ToCMYK()
        {
            return ColorConverter.RGBFToCMYK(ColorConverter.HLSToRGBF(this));
        }

        public override string ToString()
        {
            // Prints H as a fraction followed by degrees in parentheses, then L and S with two
            // decimals.
            return "[A=" + this.A.ToString("F2") + ", H=" + this.H.ToString("F2") 
                + "(" + (this.H * 360.0f).ToString("F2") 
                + "), L=" + this.L.ToString("F2") 
                + ", S=" + this.S.ToString("F2") + "]";
        }

        /// <summary>
        /// Same equality rule as the other color structs, over A, H, L and S.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool ans = false;

            if ((null != obj) && (obj is HLS))
            {
                HLS tmp = (HLS)obj;
                if (tmp.IsEmpty == true)
                {
                    ans = this.IsEmpty;
                }
                else if ((this.IsEmpty != true) && (tmp.A == this.A)
                    && (tmp.H == this.H) && (tmp.L == this.L) && (tmp.S == this.S))
                {
                    ans = true;
                }
            }

            return ans;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }

}
