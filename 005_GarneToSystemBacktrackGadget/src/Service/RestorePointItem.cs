/*
 * Holds one restore point built from three reply strings. The sequence number and description are
 * kept as given, while the time string is read by fixed positions as a UTC timestamp and converted
 * to local time. Out-of-range date and time parts are bounded, and any parse exception is logged
 * and leaves the default DateTime.
 */
using GarneTo.Common.Patterns.Creational;
using GarneTo.Common.Utils;
using System;
using System.Globalization;

namespace GarneTo.SystemBacktrackGadget.Service
{
    // 하나의 복원 지점을 나타내는 클래스.
    public class RestorePointItem
    {
        private DateTime _createdTime;
        private string _description;
        private string _seqNumber;

        // 복원지점 생성 일시.
        public DateTime CreatedTime { get { return _createdTime; } }

        // 복원지점 시퀀스 번호.
        public string SeqNumber { get { return _seqNumber; } }

        // 복원지점 설명.
        public string Description { get { return _description; } }

        // 생성자.
        public RestorePointItem(string sequenceNumber, string time, string description)
        {
            _seqNumber = sequenceNumber;
            // ParseTimeString returns a DateTimeKind.Utc value on success, so ToLocalTime shifts
            // it to the machine's time zone. On failure it returns the default DateTime, which is
            // also passed through ToLocalTime.
            _createdTime = ParseTimeString(time).ToLocalTime();
            _description = description;
        }

        // 시간 처리 함수.
        private DateTime ParseTimeString(string timeString)
        {
            DateTime result = new DateTime();

            try
            {
                // Expects at least 14 characters, laid out as four year digits, two month digits,
                // two day digits and six time digits. A shorter or non-numeric string throws and
                // falls to the catch.
                int year = System.Convert.ToInt32(timeString.Substring(0, 4));
                int month = System.Convert.ToInt32(timeString.Substring(4, 2));
                int day = System.Convert.ToInt32(timeString.Substring(6, 2));

                // 예외 처리.
                year = year < 1 ? 1 : year;
                month = month < 1 ? 1 : month > 12 ? 12 : month;
                day = day < 1 ? 1 : day > 31 ? 31 : day;

                // Six digits become a number, and the pattern re-inserts colons and a leading
                // zero. For example, "083005" gives 83005, which formats as "08:30:05". Hour,
                // minute and second are then read at offsets 0, 3 and 6.
                string hms = (System.Convert.ToDouble(timeString.Substring(8, 6))).ToString("0#:##:##", CultureInfo.InvariantCulture);

                int hour = System.Convert.ToInt32(hms.Substring(0, 2));
                int min = System.Convert.ToInt32(hms.Substring(3, 2));
                int sec = System.Convert.ToInt32(hms.Substring(6, 2));

                // 예외 처리.
                hour = (hour > 23 || hour < 0) ? 0 : hour;
                // Hour is reset to 0 when out of range, while minutes and seconds are clamped to
                // 0–59.
                min = min > 59 ? 59 : min < 0 ? 0 : min;
                sec = sec > 59 ? 59 : sec < 0 ? 0 : sec;

                // Day is only bounded to 1–31. A combination such as day 31 in a 30-day month
                // throws here and is caught below.
                return new DateTime(year, month, day, hour, min, sec, DateTimeKind.Utc);
            }
            catch (Exception e)
            {
                SingletonBase<TraceLogger>.Instance.TraceCritical("Exception : " + e.ToString());
            }

            return result;
        }
    }
}
