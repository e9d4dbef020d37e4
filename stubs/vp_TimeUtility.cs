// Stand-in for UFPS's vp_TimeUtility: a time in seconds as the chosen parts, each zero-padded, joined by a delimiter.
using System;
using System.Collections.Generic;

public static class vp_TimeUtility
{
    // Parts in order: hours, minutes within the hour, seconds within the minute, then tenths, hundredths and
    // milliseconds of the fractional second. Two digits each, three for milliseconds.
    public static string TimeToString(float time, bool showHours, bool showMinutes, bool showSeconds, bool showTenths, bool showHundredths, bool showMilliSeconds, char delimiter = ':')
    {
        int whole = (int)Math.Floor((double)time);
        double frac = time - whole;
        List<string> parts = new List<string>();
        if (showHours) parts.Add((whole / 3600).ToString("00"));
        if (showMinutes) parts.Add((whole / 60 % 60).ToString("00"));
        if (showSeconds) parts.Add((whole % 60).ToString("00"));
        if (showTenths) parts.Add(((int)(frac * 10)).ToString("00"));
        if (showHundredths) parts.Add(((int)(frac * 100)).ToString("00"));
        if (showMilliSeconds) parts.Add(((int)(frac * 1000)).ToString("000"));
        return string.Join(delimiter.ToString(), parts);
    }
}
