/*
 * Accumulates wall-clock time over one or more Start/Stop intervals. Start records the current
 * time, Stop adds the span since then to a running millisecond total and clears the marks, and
 * Time reports the total. Pause and Resume just forward to Stop and Start.
 */
namespace RenmeTo
{
    using System;

    public class MTimer
    {
        private double _spentMillis;
        private DateTime _start;
        private DateTime _stop;

        public MTimer()
        {
            this._spentMillis = 0.0;
            this._start = System.DateTime.MinValue;
            this._stop = System.DateTime.MinValue;
            this.IsRunning = false;
        }

        public bool IsRunning
        {
            get;
            set;
        }

        public MTimer Start()
        {
            IsRunning = true;
            _start = System.DateTime.Now;
            return this;
        }

        public TimeSpan Stop()
        {
            IsRunning = false;
            _stop = DateTime.Now;
            // Adds this interval to earlier ones, so runs of 100 ms and 50 ms leave 150 ms.
            _spentMillis += _stop.Subtract(this._start).TotalMilliseconds;
            _start = _stop = DateTime.MinValue;
            // Returns the running total, not only the interval that just ended.
            return Time;
        }

        public void Pause()
        {
            Stop();
        }

        public void Resume()
        {
            Start();
        }

        public TimeSpan Time
        {
            get
            {
                return TimeSpan.FromMilliseconds(_spentMillis);
            }
            // Setting adds to the total rather than replacing it: assigning 5 s when 2 s are
            // recorded gives 7 s.
            set
            {
                _spentMillis += value.TotalMilliseconds;
            }
        }

        /// <summary>
        /// Uses the Hours component, so 1 h 2 min 3.045 s formats as 1:02:03 045.
        /// </summary>
        public static string TimeString(TimeSpan duration)
        {
            return string.Format("{0}:{1:00}:{2:00} {3:000}", duration.Hours,
                                                            duration.Minutes,
                                                            duration.Seconds,
                                                            duration.Milliseconds);
        }
    }
}
