/*
 * Accumulates elapsed time per named issue in an ordered list and writes it as a text report.
 * AddTimeToMonitoredIssue creates an issue the first time its name is seen and adds to its total.
 * WriteReport then prints one aligned line per issue, in insertion order.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace BranoTec
{
	public class TimeMonitor
	{
		#region Fields
		private List<KeyValuePair<string, TimeSpan>> timeMonitors;
		#endregion

		#region Properties
		/// <summary>
		/// Length of the longest issue name, which WriteReport uses as the padding width for names;
		/// it is 0 when there are no issues.
		/// </summary>
		public int MaximalIssueLength
		{
			get
			{
				int result = 0;
				foreach (KeyValuePair<string, TimeSpan> item in timeMonitors)
				{
					result = Math.Max(result, item.Key.Length);
				}
				return result;
			}
		}
		#endregion

		#region Constructor
		public TimeMonitor()
		{
			timeMonitors = new List<KeyValuePair<string, TimeSpan>>();
		}
		#endregion

		#region AddIssueToMonitor
		public bool AddIssueToMonitor(string name)
		{
			bool hasFound = false;

			foreach (KeyValuePair<string, TimeSpan> item in timeMonitors)
			{
				if (name.Equals(item.Key))
				{
					hasFound = true;
					break;
				}
			}

			if (!hasFound)
			{
				KeyValuePair<string, TimeSpan> monitor = new KeyValuePair<string, TimeSpan>(name, new TimeSpan());
				timeMonitors.Add(monitor);
			}

			// Returns true only when a new issue with zero time was added; an existing name is
			// left untouched.
			return !hasFound;
		}
		#endregion

		#region AddTimeToMonitor
		public void AddTimeToMonitoredIssue(string monitorName, TimeSpan time)
		{
			TimeSpan runningTime = new TimeSpan();
			
			// Find
			bool hasFound = false;
			int index = 0;
			for (int i = 0; i < timeMonitors.Count; i++)
			{
				KeyValuePair<string, TimeSpan> item = timeMonitors[i];

				if (monitorName.Equals(item.Key))
				{
					hasFound = true;
					runningTime = item.Value;
					index = i;
				}
			}

			// A new issue is appended at the end, so its index is the last one and its running
			// time starts at zero.
			if (!hasFound)
			{
				AddIssueToMonitor(monitorName);
				index = timeMonitors.Count - 1;
			}

			// Add
			runningTime += time;
			// KeyValuePair is immutable, so the whole entry is replaced; for example, 1.5 s
			// already stored plus 2 s stores 3.5 s.
			timeMonitors[index] = new KeyValuePair<string, TimeSpan>(monitorName, runningTime);
		}
		#endregion

		#region Reset
		public void Reset()
		{
			timeMonitors.Clear();
		}
		#endregion

		#region WriteReport
		public void WriteReport(string timeMonitorName, string reportPath)
		{
			DateTime now = DateTime.Now;
			string time = now.Year + "_" + now.Month + "_" + now.Day + "_" + now.Hour + "-" + now.Minute + "-" + now.Second;
			string name = time + "_TIME_MONITOR_" + timeMonitorName + ".txt";
			string path = Path.Combine(reportPath, name);
			string tabRequired = Convert.ToString(MaximalIssueLength);
			// With a longest name of 8 characters the format is "{0,8}:  {1}", which pads shorter
			// names on the left so the colons line up.
			string format = "{0," + tabRequired + "}:  {1}";
			StreamWriter writer = new StreamWriter(path);

			writer.WriteLine(time + " TIME MONITOR '" + timeMonitorName + "' REPORT");
			writer.WriteLine("--------------------------------------------------");

			foreach (KeyValuePair<string, TimeSpan> item in timeMonitors)
			{
				string timeString = GetTimeSpanString(item.Value);
				writer.WriteLine(string.Format(format, item.Key, timeString));
			}

			writer.Close();
		}
		#endregion

		#region Help methods
		private string GetTimeSpanString(TimeSpan time)
		{
			// Shows hours, minutes, seconds and hundredths taken from the milliseconds; 1234 ms
			// becomes 00:00:01.23.
			return string.Format("{0:00}:{1:00}:{2:00}.{3:00}", time.Hours, time.Minutes, time.Seconds, (time.Milliseconds / 10));
		}
		#endregion
	}
}
