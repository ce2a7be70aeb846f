using System;

public static class TimeUtil
{
    /// <summary>
    /// Unix seconds now.
    /// </summary>
    public static long GetTimeStamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }
}
