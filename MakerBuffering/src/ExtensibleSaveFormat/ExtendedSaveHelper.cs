/*
 * Forwards card and coordinate read and write events to the static methods of the same names on
 * ExtendedSave. Each method is looked up once by reflection, at any visibility and with an exact
 * single parameter type. Each public wrapper calls its method with the given file, or does nothing
 * if the lookup found no such method.
 */
using System;
using System.Reflection;
using AIChara;

namespace ExtensibleSaveFormat
{
	internal static class ExtendedSaveHelper
	{
		private const BindingFlags _FLAG_ = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// GetMethod returns null unless a static method with exactly one ChaFile parameter exists,
		/// and the null-conditional call in the wrapper then skips it.
		/// </summary>
		private static readonly MethodInfo CardWriteEventMethod =
			typeof(ExtendedSave).GetMethod("CardWriteEvent", _FLAG_, null, new Type[] { typeof(ChaFile) }, null);
		private static readonly MethodInfo CardReadEventMethod =
			typeof(ExtendedSave).GetMethod("CardReadEvent", _FLAG_, null, new Type[] { typeof(ChaFile) }, null);
		private static readonly MethodInfo CoordinateWriteEventMethod =
			typeof(ExtendedSave).GetMethod("CoordinateWriteEvent", _FLAG_, null, new Type[] { typeof(ChaFileCoordinate) }, null);
		private static readonly MethodInfo CoordinateReadEventMethod =
			typeof(ExtendedSave).GetMethod("CoordinateReadEvent", _FLAG_, null, new Type[] { typeof(ChaFileCoordinate) }, null);

		public static void CardWriteEvent(ChaFile file)
		{
			// The target is null because the looked-up method is static; the file is passed boxed
			// in a one-element argument array.
			CardWriteEventMethod?.Invoke(null, new object[] { file });
		}

		public static void CardReadEvent(ChaFile file)
		{
			CardReadEventMethod?.Invoke(null, new object[] { file });
		}

		public static void CoordinateWriteEvent(ChaFileCoordinate file)
		{
			CoordinateWriteEventMethod?.Invoke(null, new object[] { file });
		}

		public static void CoordinateReadEvent(ChaFileCoordinate file)
		{
			CoordinateReadEventMethod?.Invoke(null, new object[] { file });
		}
	}
}
