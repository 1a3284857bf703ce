namespace Evolve.Util
{
    /// <summary>
    /// 文字列ユーティリティ
    /// </summary>
    public static class StringUtil
    {
        /// <summary>
        /// 文字列と0埋めした数字をつなげる (例: "chara_", 12, 7 → "chara_0000012")
        /// </summary>
        public static string ConnectStrAndInt(string str, int num, int digits)
        {
            return str + num.ToString().PadLeft(digits, '0');
        }
    }
}
