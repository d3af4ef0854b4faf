/*
 * Time helpers for Unix-style second counts and whole-second differences.
 */
using System;
namespace JaltaVio.OTSClient.Assist.Business.IMBusiness.TXIM.SDK
{
    public class DateTools
    {
        /// <summary>
        /// 获取当前时间戳
        /// </summary>
        /// <returns></returns>
        public static long GetNowTimeStamp()
        {
            long ticks = DateTime.UtcNow.Ticks;
            DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // A tick is 100 ns, so dividing by 10,000,000 gives whole seconds since the Unix
            // epoch, truncated.
            return (ticks - date.Ticks) / 10000000;
        }
        /// <summary>
        /// 获取时间戳
        /// </summary>
        /// <returns></returns>
        public static long GetTimeStamp(DateTime dateTime)
        {
            // The ticks are used as given, so DateTimeKind is ignored and a local time is counted
            // as if it were on the epoch's clock.
            long ticks = dateTime.Ticks;
            DateTime date = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            return (ticks - date.Ticks) / 10000000;
        }

        /// <summary>
        /// 时间相差秒数
        /// </summary>
        /// <param name="beginDateTime"></param>
        /// <param name="endDateTime"></param>
        /// <returns></returns>
        public static int GetSecondsStimeSpan(DateTime beginDateTime, DateTime endDateTime)
        {
            TimeSpan sp = endDateTime - beginDateTime;
            // Drops milliseconds; e.g. 1 day 2 h 3 min 4.9 s gives 86400 + 7200 + 180 + 4 = 93784,
            // and the result is negative when end precedes begin.
            return sp.Days * 24 * 3600 + sp.Hours * 3600 + sp.Minutes * 60 + sp.Seconds;
        }
    }
}
