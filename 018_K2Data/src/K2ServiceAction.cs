using System.Timers;

namespace K2Data
{
    /// <summary>
    /// A service's timed action: one tick at a time (the timer does not repeat by itself), the
    /// handler stops it on entry with Stop(true) and starts it again when it is done.
    /// </summary>
    public class K2ServiceAction
    {
        private readonly System.Timers.Timer m_Timer;
        private readonly double m_Interval;
        private readonly double m_ErrorInterval;
        private bool m_Suspended;

        /// <summary>
        /// True from the handler's Stop(true) until it clears it at the end of the tick.
        /// </summary>
        public bool OnTick { get; set; }

        /// <summary>
        /// When the next tick is due, as scheduled by the last Start.
        /// </summary>
        public DateTime NextRun { get; private set; } = DateTime.MinValue;

        public K2ServiceAction(ElapsedEventHandler Handler, double Interval) : this(Handler, Interval, Interval)
        {
        }

        public K2ServiceAction(ElapsedEventHandler Handler, double Interval, double ErrorInterval)
        {
            m_Interval = Interval;
            m_ErrorInterval = ErrorInterval;
            m_Timer = new System.Timers.Timer(Interval);
            m_Timer.AutoReset = false;
            m_Timer.Elapsed += Handler;
        }

        /// <summary>
        /// Schedules the next tick: after the error (short) interval when bSoon is set, as on a
        /// start or a continue, otherwise after the interval; a timer only suspended by Stop(false)
        /// goes on to the tick it had scheduled.
        /// </summary>
        public void Start(bool bSoon)
        {
            double dInterval = bSoon ? m_ErrorInterval : m_Interval;
            if (!bSoon && m_Suspended && NextRun > DateTime.Now)
                dInterval = (NextRun - DateTime.Now).TotalMilliseconds;
            m_Suspended = false;
            m_Timer.Stop();
            m_Timer.Interval = dInterval;
            NextRun = DateTime.Now.AddMilliseconds(dInterval);
            m_Timer.Start();
        }

        /// <summary>
        /// Stops the timer; bOnTick marks a tick in progress, otherwise the timer is only suspended.
        /// Returns whether a tick was scheduled.
        /// </summary>
        public bool Stop(bool bOnTick)
        {
            bool bScheduled = m_Timer.Enabled;
            m_Timer.Stop();
            m_Suspended = bScheduled && !bOnTick;
            if (bOnTick) OnTick = true;
            return bScheduled;
        }
    }
}
