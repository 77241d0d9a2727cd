/*
 * Lazily creates one shared manager that owns named TimeMonitor instances, creating each one on
 * first request and tracking one of them as active. ReportPath has to be set before WriteReports
 * is called. WriteReports writes one report per monitor and then empties and forgets them all.
 */
using System;
using System.Collections.Generic;

namespace BranoTec
{
	public class TimeMonitorManager
	{
		#region Fields
		private static TimeMonitorManager instance;
		private TimeMonitor activeTimeMonitor;
		private string reportPath;
		private List<KeyValuePair<string, TimeMonitor>> timeMonitors;
		#endregion

		#region Properties
		public string ReportPath
		{
			set { this.reportPath = value; }
		}
		#endregion

		#region Constructor / Instance
		private TimeMonitorManager()
		{
			this.timeMonitors = new List<KeyValuePair<string, TimeMonitor>>();
		}

		public static TimeMonitorManager GetInstance()
		{
			if (instance == null)
			{
				instance = new TimeMonitorManager();
			}

			return instance;
		}
		#endregion

		#region External methods
		public TimeMonitor GetActiveTimeMonitor()
		{
			return this.activeTimeMonitor;
		}

		/// <summary>
		/// Searches by name in a linear scan; a missing name is created here, so a new name yields
		/// a fresh monitor rather than null.
		/// </summary>
		public TimeMonitor GetTimeMonitor(string timeMonitorName)
		{
			TimeMonitor result = null;
			bool hasFound = false;

			foreach (KeyValuePair<string, TimeMonitor> item in timeMonitors)
			{
				if (timeMonitorName.Equals(item.Key))
				{
					result = item.Value;
					hasFound = true;
					break;
				}
			}

			if (!hasFound)
			{
				result = AddTimeMonitor(timeMonitorName);
			}

			return result;
		}

		/// <summary>
		/// Each monitor's entries are cleared before the list is dropped, so monitors still held
		/// elsewhere, such as the active one, end up empty too.
		/// </summary>
		public void Reset()
		{
			foreach (KeyValuePair<string, TimeMonitor> item in timeMonitors)
			{
				item.Value.Reset();
			}
			
			timeMonitors.Clear();
		}

		public void SetActiveTimeMonitor(string monitorName)
		{
			this.activeTimeMonitor = GetTimeMonitor(monitorName);
		}

		public void WriteReports()
		{
			foreach (KeyValuePair<string, TimeMonitor> item in timeMonitors)
			{
				item.Value.WriteReport(item.Key, reportPath);
			}

			Reset();
		}
		#endregion

		#region Internal methods
		/// <summary>
		/// Returns null when the name already exists; GetTimeMonitor calls it only after its own
		/// search has failed.
		/// </summary>
		private TimeMonitor AddTimeMonitor(string timeMonitorName)
		{
			TimeMonitor result = null;
			bool hasFound = false;

			foreach (KeyValuePair<string, TimeMonitor> item in timeMonitors)
			{
				if (timeMonitorName.Equals(item.Key))
				{
					hasFound = true;
					break;
				}
			}

			if (!hasFound)
			{
				KeyValuePair<string, TimeMonitor> timeMonitor = new KeyValuePair<string, TimeMonitor>(timeMonitorName, new TimeMonitor());
				timeMonitors.Add(timeMonitor);
				result = timeMonitor.Value;
			}

			return result;
		}
		#endregion
	}
}
