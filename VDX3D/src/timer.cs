using System.Runtime.InteropServices;
using System.Security;
using System.Resources;

namespace VDX3D
{
	/// <summary>
	/// Timer functionality
	/// </summary>
	public class Timer
	{
		/// <summary>
		/// All state is static, so every caller shares one clock whether or not a Timer instance
		/// exists.
		/// </summary>
		private static bool   m_isTimerInitialized = false;
		private static bool   m_bUsingQPF        = false;
		private static bool   m_bTimerStopped    = true;
		private static long   m_llQPFTicksPerSec = 0;

		private static long   m_llStopTime       = 0;
		private static long   m_llLastElapsedTime= 0;
		private static long   m_llBaseTime       = 0;
		private static double m_dLastElapsedTime = 0;
		private static double m_dBaseTime        = 0;
		private static double m_dStopTime        = 0;
	
		// The performance counter is read through Stopwatch, which uses it on Windows and also
		// works under Mono, where kernel32 does not exist.
		private static bool QueryPerformanceFrequency(ref long PerformanceFrequency) { PerformanceFrequency = System.Diagnostics.Stopwatch.Frequency; return true; }

		private static bool QueryPerformanceCounter(ref long PerformanceCount) { PerformanceCount = System.Diagnostics.Stopwatch.GetTimestamp(); return true; }

		[DllImport("winmm.dll")]
		[SuppressUnmanagedCodeSecurityAttribute()]
		public static extern int timeGetTime();

		/// <summary>
		/// Picks the counter source on the first call. Every result is in seconds, and -1.0 means
		/// an unhandled command.
		/// </summary>
		public static double Execute(Command command)
		{
			if (!m_isTimerInitialized) {
				m_isTimerInitialized = true;

				// Use QueryPerformanceFrequency() to get frequency of timer.  If QPF is
				//  not supported, we set m_bUsingQPF to FALSE and use timeGetTime()
				//  instead.
				long timerFrequency = 0;
				m_bUsingQPF = QueryPerformanceFrequency(ref timerFrequency);

				if (m_bUsingQPF)
					m_llQPFTicksPerSec = timerFrequency;
			}

			// If timer is using QueryPerformanceCounter, set the new count into eigher
			//  m_ilBaseTime, m_ilStopTime or m_ilLastElapsedTime base on timer command
			if (m_bUsingQPF)
			{
				double  returnValue = 0.0;
				long    time = 0;
				// A nonzero stop time means stopped. While stopped, every command except Start and
				// GetAbsoluteTime reads the frozen stop time, so elapsed and application time do
				// not move.
				if (m_llStopTime!=0 && command!=Timer.Command.Start && command!=Timer.Command.GetAbsoluteTime)
					time = m_llStopTime;
				else
					QueryPerformanceCounter(ref time);

				// Return the elapsed time
				if (command == Command.GetElapsedTime)
				{
					// Seconds since the last GetElapsedTime, Start, Stop or Reset. For example,
					// 3,000,000 ticks at 10,000,000 per second gives 0.3.
					returnValue = (double) (time - m_llLastElapsedTime) / (double) m_llQPFTicksPerSec;
					m_llLastElapsedTime = time;
					return returnValue;
				}

				// Returns the current time
				if (command == Command.GetApplicationTime)
				{
					returnValue = (double)(time - m_llBaseTime) / (double) m_llQPFTicksPerSec;
					return returnValue;
				}

				// Reset the timer
				if (command == Command.Reset)
				{
					m_llBaseTime        = time;
					m_llLastElapsedTime = time;
					m_llStopTime        = 0;
					m_bTimerStopped     = false;
					return 0.0;
				}

				// Start the timer
				if (command == Command.Start)
				{
					if (m_bTimerStopped)
						m_llBaseTime += time - m_llStopTime;
					m_llStopTime = 0;
					m_llLastElapsedTime = time;
					m_bTimerStopped     = false;
					return 0.0;
				}

				// Stop the timer
				if (command == Command.Stop)
				{
					if (!m_bTimerStopped)
					{
						m_llStopTime = time;
						m_llLastElapsedTime = time;
						m_bTimerStopped     = true;
					}
					return 0.0;
				}

				// Advance the timer by 1/10 second
				if (command == Command.Advance)
				{
					// Moves only the frozen stop time, so each call while stopped advances
					// application time by 0.1 s. At 10,000,000 ticks per second that is 1,000,000
					// ticks.
					m_llStopTime += m_llQPFTicksPerSec/10;
					return 0.0;
				}

				if (command == Command.GetAbsoluteTime)
				{
					returnValue = time / (double)m_llQPFTicksPerSec;
					return returnValue;
				}
			}
			else // else, use timeGetTime() instead
			{
				// timeGetTime counts milliseconds, and scaling by 0.001 gives seconds like the
				// counter branch.
				double time = (m_dStopTime!=0 && command!=Command.Start && command!=Command.GetAbsoluteTime)
					? m_dStopTime : (double)(timeGetTime() * 0.001); 
				double returnValue = 0.0;

				// Return the elapsed time
				if (command == Command.GetElapsedTime)
				{
					returnValue = time - m_dLastElapsedTime;
					m_dLastElapsedTime = time;
					return returnValue;
				}

				// Returns the current time
				if (command== Command.GetApplicationTime)
					return time - m_dBaseTime;

				// Reset the timer
				if (command == Command.Reset)
				{
					m_dBaseTime        = time;
					m_dLastElapsedTime = time;
					m_dStopTime        = 0;
					m_bTimerStopped    = false;
					return 0.0;
				}

				// Start the timer
				if (command == Command.Start)
				{
					if (m_bTimerStopped)
						m_dBaseTime += time - m_dStopTime;
					m_dStopTime = 0.0;
					m_dLastElapsedTime = time;
					m_bTimerStopped    = false;
					return 0.0;
				}

				// Stop the timer
				if (command == Command.Stop)
				{
					if (!m_bTimerStopped)
					{
						m_dStopTime = time;
						m_dLastElapsedTime = time;
						m_bTimerStopped    = true;
					}
					return 0.0;
				}

				// Advance the timer by 1/10 second
				if (command == Command.Advance)
				{
					m_dStopTime += 0.1;
					return 0.0;
				}

				if (command == Command.GetAbsoluteTime)
					return time;
			}

			// Reached only for a command value that none of the branches handle.
			return -1.0; // An error occured
		}

		public enum Command
		{
			Reset              = 0,
			Start              = 1,
			Stop               = 2,
			Advance            = 3,
			GetAbsoluteTime    = 4,
			GetApplicationTime = 5,
			GetElapsedTime     = 6
		}

		public Timer()
		{
		}
	};
}
