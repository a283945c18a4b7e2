/*
 * The Unix epoch in UTC, a base for second-count timestamps.
 */
using System;

public static class DateTimeUtilities
{
	#region Constants

	public static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	#endregion
}
