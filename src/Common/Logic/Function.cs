using System;
using System.Reflection;

using Common.Base;

namespace Common.Logic
{
    /// <summary>
    /// Conversion and UTF-8 byte-slicing helpers. Failures fall back to a default value or an empty
    /// string and do not throw, apart from the object overloads of ToInt.
    /// </summary>
    public class Function
    {
        /// <summary>
        /// 数値要素の変換 
        /// </summary>
        /// <param name="Output">整数で変換したDEC</param>
        /// <param name="Input">変換対象のString:DEC16</param>
        /// <param name="DefaultVal">失敗時の初期値</param>
        /// <returns>返却値</returns>
        public static bool ToInt(ref int Output, string Input, int DefaultVal)
        {
            int TmpInt;
            // int.TryParse uses the current culture and accepts only decimal, so "0x10" or "1.5"
            // take the default path. Output is overwritten on both paths.
            if (int.TryParse(Input, out TmpInt))
            {
                Output = TmpInt;
                return true;
            }
            Output = DefaultVal;
            return false;
        }

        /// <summary>
        /// 文字列→整数
        /// </summary>
        /// <param name="Input">変換対象の文字列</param>
        /// <returns>整数</returns>
        public static int ToInt(string Input, int DefaultVal)
        {
            int TmpInt;
            if (int.TryParse(Input, out TmpInt))
            {
                return (TmpInt);
            }
            return DefaultVal;
        }
        /// <summary>
        /// inputValue.ToString() throws on null before any fallback applies. DBNull gives an empty
        /// string, which then maps to 0.
        /// </summary>
        public static int ToInt(object inputValue)
        {
            return Function.ToInt(inputValue.ToString(), 0);
        }
        public static int ToInt(object inputValue, int defaultValue)
        {
            return Function.ToInt(inputValue.ToString(), defaultValue);
        }
        /// <summary>
        /// 文字列→バイト値
        /// </summary>
        /// <param name="input">変換対象の文字列</param>
        /// <param name="defVal">初期値</param>
        /// <returns>変換した値</returns>
        public static int ToByte(string input, int defVal)
        {
            byte TmpInt;
            // The range is 0 to 255, so "256" or "-1" return defVal. The result is widened to int,
            // so a caller's defVal may lie outside the byte range.
            if (byte.TryParse(input, out TmpInt))
            {
                return (TmpInt);
            }
            return (defVal);
        }

        /// <summary>
        /// 文字列→ブール
        /// </summary>
        /// <param name="Input">変換対象の文字列</param>
        /// <returns>bool</returns>
        public static bool ToBool(string input, bool defVal)
        {
            bool tmpBool;
            // Boolean.TryParse accepts only "True" or "False" in any case, with surrounding spaces
            // allowed. "1" and "yes" fall back to defVal.
            if (Boolean.TryParse(input, out tmpBool))
            {
                return (tmpBool);
            }
            return defVal;
        }

        /// <summary>
        /// int->bool(1だけtrue、それ以外はfalse)
        /// </summary>
        /// <param name="Input">変換対象の数値</param>
        /// <returns>bool</returns>
        public static bool IntToBool(int Input)
        {
            // Only exactly 1 maps to true. Values such as 2 or -1 give false, so this is not the
            // C-style nonzero rule.
            if (Input == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// bool->int(true=1, false=0)
        /// </summary>
        /// <param name="Input">変換対象のブール</param>
        /// <returns>数値</returns>
        public static int BoolToInt(bool Input)
        {
            if (Input == true)
            {
                return (1);
            }
            return (0);
        }

        /// <summary>
        /// バイト数を返却
        /// </summary>
        /// <param name="target">判定対象String</param>
        /// <returns>バイト数 取得できない場合は0</returns>
        public static int LenB(string target)
        {
            try
            {
                System.Text.Encoding MyEnc = System.Text.Encoding.GetEncoding("utf-8");
                // GetByteCount throws on null, which is logged and reported as 0. Japanese
                // characters count 3 bytes each, so "あa" gives 4.
                return MyEnc.GetByteCount(target);
            }
            catch (Exception ex)
            {
                Common.Base.CLogFile.Error(MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// 指定した文字の左から指定したバイト数分を返します
        /// </summary>
        /// <param name="target">対象文字列</param>
        /// <param name="size">指定バイト数</param>
        /// <returns>切り取った文字列</returns>
        public static string LeftB(string target, int size)
        {
            // The position is 1-based, so this takes bytes 0 through size-1.
            return MidB(target, 1, size);
        }

        /// <summary>
        /// 指定した文字の開始位置から末尾までを返します
        /// </summary>
        /// <param name="target">対象文字列</param>
        /// <param name="pos">開始位置</param>
        /// <returns>切り取った文字列</returns>
        public static string MidB(string target, int pos)
        {
            try
            {
                System.Text.Encoding MyEnc = System.Text.Encoding.GetEncoding("utf-8");
                byte[] MyByte = MyEnc.GetBytes(target);

                // pos is 1-based. For "abc" with pos 2 this decodes bytes 1..2, giving "bc". A pos
                // past Length+1 or below 1 throws, which is logged and gives an empty string.
                return MyEnc.GetString(MyByte, pos - 1, (MyByte.Length - pos) + 1);
            }
            catch (Exception ex)
            {
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                return string.Empty;
            }
        }
        /// <summary>
        /// 指定した文字の開始位置から指定したバイト数分を返します
        /// </summary>
        /// <param name="target">対象文字列</param>
        /// <param name="pos">開始位置</param>
        /// <param name="size">指定バイト数</param>
        /// <returns>切り取った文字列</returns>
        public static string MidB(string target, int pos, int size)
        {
            try
            {
                System.Text.Encoding MyEnc = System.Text.Encoding.GetEncoding("utf-8");
                byte[] MyByte = MyEnc.GetBytes(target);

                // Slicing by bytes can cut a multi-byte character in half. The decoder then emits
                // U+FFFD for the partial bytes and does not throw. A size past the end takes the
                // bytes up to the end; a start outside the array throws, which is logged and gives
                // an empty string.
                return MyEnc.GetString(MyByte, pos - 1, Math.Min(size, MyByte.Length - pos + 1));
            }
            catch (Exception ex)
            {
                CLogFile.Error(MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                return string.Empty;
            }
        }
        public static string RightB(string target, int size)
        {
            try
            {
                System.Text.Encoding MyEnc = System.Text.Encoding.GetEncoding("utf-8");
                byte[] MyByte = MyEnc.GetBytes(target);

                // This takes the last size bytes. A size larger than the byte length makes the
                // start negative and yields an empty string.
                return MyEnc.GetString(MyByte, MyByte.Length - size, size);
            }
            catch (Exception ex)
            {
                Common.Base.CLogFile.Error(MethodBase.GetCurrentMethod().Name + "():" + ex.Message);
                return string.Empty;
            }
        }

    }
}
