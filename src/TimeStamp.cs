/*
 * Gives whole seconds since the epoch parsed in each getter, for the current moment and for
 * midnight of today, tomorrow and yesterday.
 */
using UnityEngine;
using System;
using System.Globalization;

public class TimeStamp {

    public static long Now
    {
        get
        {
            // Uses local time, so the result differs from UTC by the time zone offset; only the
            // UTC getter gives a true Unix timestamp.
            var ret = DateTime.Now.Ticks - DateTime.Parse("01/01/1970 00:00:00", CultureInfo.InvariantCulture).Ticks;
            ret /= TimeSpan.TicksPerSecond; //Convert windows ticks to seconds
            return ret;
        }
    }

    public static long Today
    {
        get
        {
            // This is local midnight of the current day; Now minus Today is the seconds since
            // midnight, for example 3600 at one in the morning.
            var ret = DateTime.Today.Ticks - DateTime.Parse("01/01/1970 00:00:00", CultureInfo.InvariantCulture).Ticks;
            ret /= TimeSpan.TicksPerSecond; //Convert windows ticks to seconds
            return ret;
        }
    }

    public static long UTC
    {
        get
        {
            var ret = DateTime.UtcNow.Ticks - DateTime.Parse("01/01/1970 00:00:00", CultureInfo.InvariantCulture).Ticks;
            ret /= TimeSpan.TicksPerSecond; //Convert windows ticks to seconds
            return ret;
        }
    }

    public static long Tomorrow {
        get
        {
            var ret = DateTime.Today.Ticks - DateTime.Parse("01/01/1970 00:00:00", CultureInfo.InvariantCulture).Ticks;
            ret /= TimeSpan.TicksPerSecond; //Convert windows ticks to seconds
            // One day is taken as 86400 seconds, so this is today's midnight plus 24 hours.
            ret += 86400;
            return ret;
        }
    }

    public static long Yesterday
    {
        get
        {
            var ret = DateTime.Today.Ticks - DateTime.Parse("01/01/1970 00:00:00", CultureInfo.InvariantCulture).Ticks;
            ret /= TimeSpan.TicksPerSecond; //Convert windows ticks to seconds
            ret -= 86400;
            return ret;
        }
    }
}
