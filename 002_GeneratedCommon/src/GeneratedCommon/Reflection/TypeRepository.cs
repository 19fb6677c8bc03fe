using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GeneratedCommon.Reflection
{
	/// <summary>
	/// The registry of record types. Generated records register themselves from their static
	/// constructors; numbers, strings, enums, arrays, nullables and aliases are described on first
	/// use.
	/// </summary>
	public static class TypeRepository
	{
		private static readonly ConcurrentDictionary<Type, RecordTypeInfo> _infos = new ConcurrentDictionary<Type, RecordTypeInfo>();

		public static void Register(Type type, RecordTypeInfo info)
		{
			_infos[type] = info;
		}

		public static RecordTypeInfo Get(Type type)
		{
			if (_infos.TryGetValue(type, out var info)) return info;

			// A record registers itself when its static constructor runs.
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			if (_infos.TryGetValue(type, out info)) return info;

			return _infos.GetOrAdd(type, Create(type));
		}

		/// <summary>
		/// Finds a record type by its simple name; null when there is none.
		/// </summary>
		public static RecordTypeInfo Find(string typeName)
		{
			var info = _infos.Values.FirstOrDefault(x => x.Type?.Name == typeName);
			if (info != null) return info;

			var type = AppDomain.CurrentDomain.GetAssemblies()
				.SelectMany(GetTypes)
				.FirstOrDefault(x => x.Name == typeName && !x.IsGenericTypeDefinition);

			return type == null ? null : Get(type);
		}

		private static IEnumerable<Type> GetTypes(System.Reflection.Assembly assembly)
		{
			try
			{
				return assembly.GetTypes();
			}
			catch (System.Reflection.ReflectionTypeLoadException ex)
			{
				return ex.Types.Where(x => x != null);
			}
		}

		private static RecordTypeInfo Create(Type type)
		{
			if (type.IsArray) return new ArrayTypeInfo(Get(type.GetElementType()));
			if (type.IsNullable()) return new NullableTypeInfo(type, Get(type.GetGenericArguments()[0]));
			if (type.IsEnum) return new EnumTypeInfo(type);
			if (type.IsAlias()) return new AliasTypeInfo(type, Get(type.GetAliasOrigin()));
			if (type.IsPrimitive || type == typeof(string) || type == typeof(DateTime) || type == typeof(DateTimeOffset) || type == typeof(TimeSpan)) return new SimpleTypeInfo(type);

			throw new KeyNotFoundException($"{type} is not a registered record type.");
		}
	}
}
