/*
 * Keeps a shared, static list of decimal counts per precision type and formats numbers as rounded
 * strings using them. Callers register items with AddPrecision, format with GetRoundedValueString
 * and clear the list with Reset.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;

namespace BranoTec
{
	public class Precision
	{
		#region Fields
		private static List<PrecisionItem> precisionItems = new List<PrecisionItem>();
		#endregion
		
		#region AddPrecision
		public static void AddPrecision(PrecisionItem item)
		{
			precisionItems.Add(item);
		}
		#endregion
		
		#region GetRoundedValueString
		public static string GetRoundedValueString(object value, PrecisionTypes precisionType)
		{
			double doubleValue = 0.0;
			// Only double and int are converted; any other boxed type, such as float or decimal,
			// is formatted as 0.
			Type valueType = value.GetType();
			if (valueType == typeof(double) || valueType == typeof(int))
			{
				doubleValue = Convert.ToDouble(value);
			}
			return GetRoundedValueString(doubleValue, precisionType);
		}
		
		public static string GetRoundedValueString(double doubleValue, PrecisionTypes precisionType)
		{
			CultureInfo culture = new CultureInfo("sv-SE");
			int precision = 0;
			
			// There is no break, so when several items share a type the last one added wins, and a
			// type with no item rounds to 0 decimals.
			foreach (PrecisionItem item in precisionItems)
			{
				if (precisionType == item.PrecisionType)
				{
					precision = item.NumberDecimals;
				}
			}
			
			// Math.Round rounds midpoints to even by default, so 12.5 at 0 decimals gives 12.
			Double roundedValue = Math.Round(doubleValue, precision);
			return roundedValue.ToString(culture);
		}

		#endregion

		#region Reset
		public static void Reset()
		{
			precisionItems.Clear();
		}
		#endregion

		#region ValidateFace
		public static bool ValidateFace(List<Point> face)
		{
			return face.Count >= 3;
		}
		#endregion
	}
	
	public class PrecisionItem
	{
		public int NumberDecimals;
		public PrecisionTypes PrecisionType;
	
		public PrecisionItem(PrecisionTypes precisionType, int numberDecimals)
		{
			this.PrecisionType = precisionType;
			this.NumberDecimals = numberDecimals;
		}
	}
}
