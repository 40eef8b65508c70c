using System;

namespace WeltaNex.Utils
{
	/// <summary>
	/// TimeAuditing
	/// Kan användas vid prestandamätning av metoder/implementationer i exentut.
	/// Mäter inte mer tid än vad som behövs för att skriva logg av tidtagning - ms.
	/// Skrivs logg av sekvensen om Infolog stöds,
	/// samt om Administratören av infosys via Miljöparametrar/Loggfil aktiverat instrumentation/audit
	/// </summary>
	/// <remarks>
	/// Använd i huvudsak fall enligt: (upplys ev om konstruktorer för try-catch funktionalitet)
	/// TimeAudit pDiagnostics = new TimeAudit("MyMethod");
	/// { ... my code ... }
	/// pDiagnostics.Stop(true, "Sucessfully done!");
	///</remarks>
	internal class TimeAudit
	{
		/// <summary>
		/// Stays false when auditing is off at Start, so Stop then writes nothing and costs only
		/// this check.
		/// </summary>
		private bool m_bIsStarted = false;
		private DateTime m_dtStartTime;
		private string m_sLocation = "";

		/// <summary>
		/// Starta tidtagning och sätter loc-param till string.Empty
		/// </summary>
		public TimeAudit()
		{ }
		/// <summary>
		/// Starta tidtagning och sätter parametern loc
		/// </summary>
		public TimeAudit(string sLocation)
		{
			// Timing is recorded only if LimeInterop.AuditingEnabled is true at this moment.
			Start(sLocation);
		}

		/// <summary>
		/// Hämta resultat
		/// </summary>
		/// <returns></returns>
		private string GetTimeSpanText(DateTime dtStopTime)
		{
			// Caclulate End-Start
			TimeSpan pDelta = dtStopTime.Subtract(m_dtStartTime);

			// Format and returns string
			if (pDelta.Minutes > 0)
			{
				// Hours are not shown, so a 1h 2m 3s run prints as "02m, 03s, ...".
				return string.Format("{0:00}m, {1:00}s, {2:000}ms", pDelta.Minutes, pDelta.Seconds, pDelta.Milliseconds);
			}
			else if (pDelta.Seconds > 0)
			{
				return string.Format("{0:00}s, {1:000}ms", pDelta.Seconds, pDelta.Milliseconds);
			}
			else
			{
				// The literal " ms" sits inside the format section, so 45 ms prints as "045 ms".
				return string.Format("{0:000 ms}", pDelta.Milliseconds);
			}
		}

		/// <summary>
		/// Starta tidtagning
		/// </summary>
		public void Start(string sLocation)
		{
			// Any failure while checking the host log is swallowed, which leaves the timer
			// unstarted.
			try
			{
				if (LimeInterop.AuditingEnabled)
				{
					m_sLocation = sLocation;
					m_dtStartTime = System.DateTime.Now;
					m_bIsStarted = true;
				}
			}
			catch
			{ }
		}

		/// <summary>
		/// Avsluta tidtagning
		/// </summary>
		public void Stop(bool bSuccess)
		{
			Stop(bSuccess, "");
		}

		/// <summary>
		/// Avsluta tidtagning och skriv både tid i ms och egen text i parameter description
		/// </summary>
		/// <param name="bSuccess">true för att registrera lyckad instrumentation</param>
		/// <param name="sDescription">samtidigt som tid i form av timespan i ms utöver meddelande</param>
		public void Stop(bool bSuccess, string sDescription)
		{
			string sTime = "", sEvent = "";
			if (m_bIsStarted)
			{
				try
				{
					// Elapsed time is measured before the log call, so the cost of writing the
					// entry is not counted.
					sTime = GetTimeSpanText(DateTime.Now);

					// sDescription must not be null here; a null throws, the catch swallows it and
					// no entry is written.
					if (sDescription.Length > 0)
					{
						// Connecting descriptiong and time
						sEvent = string.Format("{0} :: {1}", sTime, sDescription);
					}
					else
					{
						// Only time in description
						sEvent = sTime;
					}

					// Writing auditlog (only if Administrator has enabled in enviroment params: Loggning->Instrumentering)	
					LimeInterop.AddAuditLog(bSuccess, m_sLocation, sEvent);

				}
				catch
				{ }
				finally
				{
					// Resetting in finally lets a later Stop or Failed on the same instance write
					// nothing until Start runs again.
					m_bIsStarted = false;
				}
			}
		}
		/// <summary>
		/// Skriver error med administratörsflaggning i loggen med underlag att Loggning aktiv och rätt nivå inställt av administratören
		/// Anropa ej Stop om tidtagning redan startad med Start..
		/// </summary>
		public virtual void Failed(Exception pError)
		{
			// pError must not be null; Stop(false, ...) marks the audit entry as unsuccessful.
			Stop(false, pError.Message);
		}
	}
}
