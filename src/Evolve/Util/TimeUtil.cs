/*
 * Remembers the calendar day of the last parsed server time and reports when a new time falls on
 * another day.
 */
using System;

namespace Evolve.Util
{
    /// <summary>
    /// 時間ユーティリティ
    /// </summary>
    public static class TimeUtil
    {
        //最後に受け取ったサーバー時間の日付
        private static string nowDate = string.Empty;

        /// <summary>
        /// サーバー時間を更新する。前回から日付が変わっていたらtrue
        /// </summary>
        public static bool UpdateNowDate(string now_time)
        {
            DateTime time;
            if (!DateTime.TryParse(now_time, out time))
            {
                return false;
            }

            string date = time.ToString("yyyyMMdd");
            // The first valid call only records the day and returns false; an unparsable string
            // keeps the old day.
            bool isChanged = (nowDate != string.Empty && nowDate != date);
            nowDate = date;
            return isChanged;
        }
    }
}
