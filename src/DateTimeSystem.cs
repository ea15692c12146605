/*
 * Computes Unix timestamps in whole seconds for now and for local midnight today, tomorrow and
 * yesterday, by subtracting the parsed 1970 epoch's ticks and dividing by ticks per second.
 */
using System;
using System.Globalization;
using UnityEngine;

public class DateTimeSystem : MonoBehaviour
{
	public static long GetCurrentTimestamp ()
	{
		// The invariant culture keeps the epoch string parsed the same on every device, and the
		// integer division drops the fractional second.
		long unixTimestamp = System.DateTime.UtcNow.Ticks - System.DateTime.Parse ("01/01/1970 00:00:00", CultureInfo.InvariantCulture).Ticks;
		unixTimestamp /= TimeSpan.TicksPerSecond;
		return unixTimestamp;
	}
	public static long GetBeginningOfDayTimestamp ()
	{
		// Today is local midnight; at UTC+2 it becomes 22:00 UTC of the previous date.
		long unixTimestamp = System.DateTime.Today.ToUniversalTime().Ticks - System.DateTime.Parse ("01/01/1970 00:00:00", CultureInfo.InvariantCulture).Ticks;
		unixTimestamp /= TimeSpan.TicksPerSecond;
		return unixTimestamp;
	}
    public static long GetTomorrowOfDayTimestamp()
    {
        long unixTimestamp = System.DateTime.Today.ToUniversalTime().Ticks - System.DateTime.Parse("01/01/1970 00:00:00", CultureInfo.InvariantCulture).Ticks;
        unixTimestamp /= TimeSpan.TicksPerSecond;
        // Adds a fixed 86,400 seconds, not a calendar day.
        unixTimestamp = unixTimestamp + 24 * 3600;
        return unixTimestamp;
    }
    public static long GetYesterdayOfDayTimestamp()
    {
        long unixTimestamp = System.DateTime.Today.ToUniversalTime().Ticks - System.DateTime.Parse("01/01/1970 00:00:00", CultureInfo.InvariantCulture).Ticks;
        unixTimestamp /= TimeSpan.TicksPerSecond;
        unixTimestamp = unixTimestamp - 24 * 3600;
        return unixTimestamp;
    }
}
