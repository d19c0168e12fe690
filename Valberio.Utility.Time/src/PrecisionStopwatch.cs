using System.Diagnostics;

namespace Valberio.Utility.Time
{
  /// A stopwatch type with a high degree of precision, based on the
  /// timestamps of the System.Diagnostics.Stopwatch class.
  /// 
  /// Although time is represented by <code>double</code> variables in this
  /// API, this does not imply that the time can be measured or represented
  /// with infinite precision.
  /// 
  /// This class is useful for measuring the execution time of certain portions of
  /// the code with a high degree of precision. By starting and stopping the stopwatch
  /// at certain points in the code, or using <code>Lap()</code> to retrieve the time
  /// since the previous call to <code>Lap/Start</code>, and
  /// measuring the time since
  /// the last call to <code>Start/Lap</code>, the time is measured.

  public class PrecisionStopwatch
  {
    public PrecisionStopwatch()
    {
      // All timestamps start equal so that a reading taken before Start measures zero elapsed
      // time.
      lastTimestamp = Stopwatch.GetTimestamp();
      startTimestamp = lastTimestamp;
      stopTimestamp = lastTimestamp;
      running = false;
    }


    /// <summary>
    /// Starts the stopwatch to provide high precision timing.
    /// </summary>
    public void Start()
    {
      lastTimestamp = Stopwatch.GetTimestamp();
      startTimestamp = lastTimestamp;
      stopTimestamp = lastTimestamp;
      running = true;
    }


    /// <summary>
    /// Stops the stopwatch and returns the total elapsed seconds since
    /// the Start() method was called.
    /// </summary>
    /// <returns>Elapsed time in seconds</returns>
    public double Stop()
    {
      if(!running)
      {
        // Calling Stop twice, or before Start, returns zero instead of a time.
        return 0.0;
      }

      running = false;

      return TimestampToSeconds(startTimestamp, Stopwatch.GetTimestamp());
    }


    /// <summary>
    /// Returns lap information about the stopwatch.
    /// </summary>
    /// <returns><c>LapInfo</c> struct</returns>
    public LapInfo Lap()
    {
      LapInfo lap_info;
      
      lap_info = new LapInfo();

      // A stopped or never-started stopwatch reports zero for both fields rather than a stale
      // reading.
      if(!running)
      {
        lap_info.ElapsedLap = 0;
        lap_info.ElapsedTotal = 0;
        return lap_info;
      }

      long timestamp;

      timestamp = Stopwatch.GetTimestamp();

      // Both readings share one timestamp, so lap and total end at the same instant; ElapsedTotal
      // is measured from Start, not from the previous lap.
      lap_info.ElapsedLap = TimestampToSeconds(lastTimestamp, timestamp);
      lap_info.ElapsedTotal = TimestampToSeconds(startTimestamp, timestamp);

      // The next lap is measured from here, so successive ElapsedLap values add up to
      // ElapsedTotal.
      lastTimestamp = timestamp;

      return lap_info;
    }


    // Information about a lap
    public struct LapInfo
    {
      public double ElapsedLap;
      public double ElapsedTotal;
    }


    /// <summary>
    /// Calculates time (in sec) corresponding to a timestamp.
    /// </summary>
    static double TimestampToSeconds(
      long timestamp)
    {
      // Stopwatch.Frequency is ticks per second, so with a frequency of 10,000,000 a difference of
      // 2,500,000 ticks gives 0.25 seconds.
      return timestamp * (1.0 / Stopwatch.Frequency);
    }


    // Calculates time corresponding to a difference beetween two timestamps
    static double TimestampToSeconds(
      long startTimestamp,
      long endTimestamp)
    {
      return TimestampToSeconds(endTimestamp - startTimestamp);
    }


    long lastTimestamp;

    long startTimestamp;
    long stopTimestamp;
    bool running;
  }
}
