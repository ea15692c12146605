// Stand-in for the GameAnalytics service behind the game's GarnoviaGameAnalytics wrapper: the
// service cannot be had, so nothing is sent. Each event is recorded in `events` (one line each,
// e.g. "design Player:Coins 0" or "business IAP:25Coins USD 99") and written to the log.
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public static class GarnoviaGameAnalytics
{
    /// <summary>Every event submitted since the start (or since a test cleared it), in order.</summary>
    public static List<string> events = new List<string>();

    /// <summary>A design event: id of the form Category:Sub:Name, with a value.</summary>
    public static void SubmitDesignData(string eventId, float value)
    {
        Record("design " + eventId + " " + value.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>A business (monetisation) event: id, currency and amount in cents.</summary>
    public static void SubmitMonetizeData(string eventId, string currency, int amount)
    {
        Record("business " + eventId + " " + currency + " " + amount.ToString(CultureInfo.InvariantCulture));
    }

    private static void Record(string line)
    {
        events.Add(line);
        Debug.Log("GarnoviaGameAnalytics|" + line);
    }
}
