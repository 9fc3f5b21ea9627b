namespace Common.Logic
{
    /// <summary>
    /// 文字列の拡張メソッド
    /// </summary>
    public static class StringExtension
    {
        /// <summary>
        /// 文字列→整数 (0 when the text is not a number), through Function.ToInt.
        /// </summary>
        public static int ToInt(this string input)
        {
            return Function.ToInt(input, 0);
        }
    }
}
