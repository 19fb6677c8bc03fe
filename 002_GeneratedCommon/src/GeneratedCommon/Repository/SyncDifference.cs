/*
 * Defines the value carriers of repository sync. Data items and difference items each pair a
 * property name with an object. Extension methods flatten one or many responses into their items,
 * and a notification releases a set of disposables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using GeneratedCommon.Common;
using GeneratedCommon.Reflection;
using GeneratedCommon.Repository;

namespace GeneratedCommon.Repository
{
	public static class SyncDifferenceExtensions
	{
		public static IEnumerable<SyncDifferenceItem> GetSyncDifferenceItems(this ISyncDifferenceResponse x) => x.Items;
		/// <summary>
		/// SelectMany keeps response order, then item order within each response.
		/// </summary>
		public static IEnumerable<SyncDifferenceItem> GetSyncDifferenceItems<T>(this IEnumerable<T> x) where T : ISyncDifferenceResponse => x.SelectMany(y => y.Items);
		public static IEnumerable<SyncDataItem> GetSyncDataItems(this ISyncDataResponse x) => x.Items;
		public static IEnumerable<SyncDataItem> GetSyncDataItems<T>(this IEnumerable<T> x) where T : ISyncDataResponse => x.SelectMany(y => y.Items);
	}

	public struct SyncDataItem
	{
		public string PropertyName { get; }
		public object Item { get; }

		public SyncDataItem(string propertyName, object item)
		{
			PropertyName = propertyName;
			Item = item;
		}
	}

	public struct SyncDifferenceItem
	{
		private readonly string _name;
		private readonly object _diff;

		public string PropertyName => _name;
		public object Difference => _diff;

		public SyncDifferenceItem(string propertyName, object difference)
		{
			_name = propertyName;
			_diff = difference;
		}
	}

	/// <summary>
	/// Dispose calls each ActionDisposable in array order. The array must be non-null, which a
	/// default(SyncNotification) does not satisfy.
	/// </summary>
	public struct SyncNotification : IDisposable
	{
		/// <summary>
		/// Hidden from the debugger view; PropertyName shows the same value.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string _propertyName;

		private ActionDisposable[] _disposables;

		public string PropertyName => _propertyName;

		public SyncNotification(string propertyName, ActionDisposable[] disposables)
		{
			_propertyName = propertyName;
			_disposables = disposables;
		}

		public void Dispose()
		{
			for (var i = 0; i < _disposables.Length; i++)
			{
				_disposables[i].Dispose();
			}
		}
	}
}
