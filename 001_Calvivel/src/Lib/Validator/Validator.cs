using System;
using System.Text.RegularExpressions;
using System.Text;

namespace Calvivel.Lib.Validator
{
    /// <summary>
    /// 文字列バリデーションクラス
    /// 全メソッドは値が正しくない場合は 'false' を返します。
    /// </summary>
    public static class Validator
    {
        public enum AlphaType
        {
            UPPER,  //英半角大文字
            LOWER,  //英半角小文字
            ANY     //英半角上記以外
        }

        /// <summary>
        /// Code page 932 (Shift_JIS) encoder. It is created once with the class and used only to
        /// count bytes in IsInRangeByte.
        /// </summary>
        private static System.Text.Encoding enc_sjis = System.Text.Encoding.GetEncoding(932);

        /// <summary>
        /// 空チェック
        /// null or empry の場合は 'True' それ以外は 'False' を返します。
        /// </summary>
        public static bool IsEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// 任意の数字チェック
        /// 数値のみの場合は 'True' それ以外は 'False' を返します。
        /// </summary>
        public static bool IsNumber(string value)
        {
            //---入力チェック---
            if (string.IsNullOrEmpty(value)) return false;
            //---入力チェック(ここから)---
            decimal tmp;
            // decimal.TryParse uses the current culture and NumberStyles.Number. Surrounding
            // spaces, a sign and group separators pass, so "1,234.5" is true under en-US, but
            // exponents such as "1e3" do not.
            return decimal.TryParse(value, out tmp);
            //---入力チェック(ここまで)---
        }

        /// <summary>
        /// 英半角文字チェック
        /// 指定された型が正しい場合は 'True' それ以外は 'False' を返します。
        /// 半角英小文字の場合はAlphaType.LOWER、半角英大文字の場合はAlphaType.UPPER、      
        /// その他の場合（半角英大小文字）はAlphaType.ANYを設定します。
        /// よって、デフォルトは ANYが指定されたものとして処理されます。
        /// </summary>
        public static bool IsAlpha(string value, AlphaType type = AlphaType.ANY)
        {
            // The + quantifier needs at least one letter, so an empty string returns false. A null
            // value goes straight to Regex.IsMatch, which throws ArgumentNullException.
            string pattern =
                (type == AlphaType.LOWER) ? "^[a-z]+\\z" :
                    (type == AlphaType.UPPER) ? "^[A-Z]+\\z" : "^[a-zA-Z]+\\z";

            // \z matches only at the very end, unlike $, so a final newline as in "abc\n" fails.
            return System.Text.RegularExpressions.Regex.IsMatch(value, pattern);
        }

        /// <summary>
        /// 半角英数字チェック
        /// 指定された型が正しい場合は 'True' それ以外は 'False' を返します。
        /// 半角英小文字+数字の場合はAlphaType.LOWER、半角英大文字＋数字の場合はAlphaType.UPPER、      
        /// その他の場合（半角英大小文字+数字）はAlphaType.ANYを設定します。
        /// よって、デフォルトは ANYが指定されたものとして処理されます。
        /// </summary>
        public static bool IsAlphaNum(string value, AlphaType type = AlphaType.ANY)
        {
            string pattern = (type == AlphaType.LOWER) ? "^[0-9a-z]+\\z" :
                (type == AlphaType.UPPER) ? "^[0-9A-Z]+\\z" : "^[0-9a-zA-Z]+\\z";

            return System.Text.RegularExpressions.Regex.IsMatch(value, pattern);
        }

        /// <summary>
        /// 英半角数字記号チェック
        /// 指定された型が正しい場合は 'True' それ以外は 'False' を返します。
        /// 半角英小文字+数字+記号の場合はAlphaType.LOWER、半角英大文字＋数字+記号の場合はAlphaType.UPPER、      
        /// その他の場合（半角英大小文字+数字+記号）はAlphaType.ANYを設定します。
        /// 探索に使用する記号は指定した文字列を使用します。
        /// よって、デフォルトは ANYが指定されたものとして処理されます。
        /// </summary>
        public static bool IsAlphaNumSymbol(string value, string symbols = "?", AlphaType type = AlphaType.ANY)
        {
            string _symbs = "";
            // Each symbol other than a word character is escaped with a backslash so that
            // characters such as ']', '-' and '^' stay literal inside the class; a word character
            // cannot be escaped. For example, symbols "-_" become "\-_". An empty symbols string
            // leaves only letters and digits.
            for (int i = 0; i < symbols.Length; i++)
            {
                _symbs += (char.IsLetterOrDigit(symbols[i]) || symbols[i] == '_' ? "" : "\\") + symbols.Substring(i, 1);
            }

            string pattern = (type == AlphaType.LOWER) ? "^[0-9a-z" + _symbs + "]+\\z" :
                (type == AlphaType.UPPER) ? "^[0-9A-Z" + _symbs + "]+\\z" : "^[0-9a-zA-Z" + _symbs + "]+\\z";

            return System.Text.RegularExpressions.Regex.IsMatch(value, pattern);
        }

        /// <summary>
        /// 整数チェック
        /// 正しい場合は TRUE, それ以外は FALSE.
        /// </summary>
        public static bool IsInteger(string value)
        {
            long tmp = 0;
            // NumberStyles.Integer allows spaces and a sign but no decimal point or group
            // separator. Values beyond the long range, such as "9223372036854775808", return
            // false, and so does null.
            return long.TryParse(value, out tmp);
        }

        /// <summary>
        /// 範囲チェック(decimal)
        /// 正しい場合は TRUE、それ以外は FALSE を返します。
        /// </summary>
        public static bool IsInRange(decimal value, decimal min, decimal max)
        {
            // Both bounds are inclusive. When min is greater than max, no value is in range.
            return (min <= value && value <= max);
        }

        /// <summary>
        /// 範囲チェック(double)
        /// 正しい場合は TRUE、それ以外は FALSE を返します。
        /// </summary>
        public static bool IsInRange(double value, double min, double max)
        {
            // Any comparison with NaN is false, so NaN in any argument returns false.
            return (min <= value && value <= max);
        }

        /// <summary>
        /// 範囲チェック(float)
        /// 正しい場合は TRUE、それ以外は FALSE を返します。
        /// </summary>
        public static bool IsInRange(float value, float min, float max)
        {
            return (min <= value && value <= max);
        }

        /// <summary>
        /// 範囲チェック(long)
        /// 正しい場合は TRUE、それ以外は FALSE を返します。
        /// </summary>
        public static bool IsInRange(long value, long min, long max)
        {
            return (min <= value && value <= max);
        }

        /// <summary>
        /// 範囲チェック(int)
        /// 正しい場合は TRUE、それ以外は FALSE を返します。
        /// </summary>
        public static bool IsInRange(int value, int min, int max)
        {
            return (min <= value && value <= max);
        }

        /// <summary>
        /// 範囲チェック(short)
        /// 正しい場合は TRUE、それ以外は FALSE を返します。
        /// </summary>
        public static bool IsInRange(short value, short min, short max)
        {
            return (min <= value && value <= max);
        }

        /// <summary>
        /// 文字数範囲チェック(文字数をチェックします.min <= value <= max).
        /// 正しい場合は TRUE、それ以外は FALSE を返します。
        /// </summary>
        public static bool IsInRange(string value, int min, int max)
        {
            // Null counts as length 0. Length counts UTF-16 code units, so a surrogate pair counts
            // as 2.
            int v = (value == null ? "" : value).Length;
            return (min <= v) && (v <= max);
        }

        /// <summary>
        /// 文字数範囲チェック(MS932バイト列チェック).
        /// 正しい場合は TRUE、それ以外は FALSE を返します。
        /// </summary>
        public static bool IsInRangeByte(string value, int min, int max)
        {
            //---出コード対策 (null 対策)---
            string target = (value == null ? "" : value);
            
            //---出コード対策---
            int byte_length = enc_sjis.GetByteCount(target);
            // Half-width characters count as 1 byte and full-width ones as 2, so "Aあ" is 3 bytes.
            return (min <= byte_length) && (byte_length <= max);
        }

        /// <summary>
        /// Mailアドレスチェック
        /// 正しい形であれば TRUE,それ以外は FALSE.
        /// </summary>
        public static bool IsValidMailAddress(string value)
        {
            //---入力チェック---
            if (string.IsNullOrEmpty(value)) return false;

            // The local part allows letters, digits and . _ % + -, and the domain allows letters,
            // digits, dots and hyphens. No dot is required, so "a@b" passes. IgnoreCase lets lower
            // case through.
            string pattern = @"^[A-Z0-9._%+-]+@[A-Z0-9.-]+\z";
            return System.Text.RegularExpressions.Regex.IsMatch(value, pattern, RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// URI形式覧
        /// 正しい場合は TRUE,それ以外は FALSE.
        /// </summary>
        public static bool IsValidURL(string value)
        {
            //---入力チェック---
            if (string.IsNullOrEmpty(value)) return false;

            string httpProtocol = @"^http(s)?://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?\z";
            return System.Text.RegularExpressions.Regex.IsMatch(value, httpProtocol);
        }

        /// <summary>
        /// 正規表現によるパターンチェック
        /// 正しい場合は TRUE、それ以外は FALSE を返します。
        /// </summary>
        public static bool IsValidByRegex(string value, string pattern)
        {
            //---入力チェック---
            if (value == null || pattern == null)
            {
                return false;
            }
            
            bool result = false;
            // A malformed pattern throws ArgumentException inside IsMatch. Catching it here means
            // a bad pattern returns false, the same as a non-match.
            try
            {
                result = System.Text.RegularExpressions.Regex.IsMatch(value, pattern);
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }
    }
}
