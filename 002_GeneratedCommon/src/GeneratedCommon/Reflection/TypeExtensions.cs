using System;
using System.Linq;

namespace GeneratedCommon.Reflection
{
	public static class TypeExtensions
	{
		public static bool IsNullable(this Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>);

		/// <summary>
		/// A type that wraps another and is stored as it (see <see cref="ITypeAlias{T}"/>).
		/// </summary>
		public static bool IsAlias(this Type t) => typeof(ITypeAlias).IsAssignableFrom(t) && GetAliasInterface(t) != null;

		/// <summary>
		/// The T of <see cref="ITypeAlias{T}"/>.
		/// </summary>
		public static Type GetAliasOrigin(this Type t) => GetAliasInterface(t).GetGenericArguments()[0];

		private static Type GetAliasInterface(Type t) => t.GetInterfaces().FirstOrDefault(x => x.IsGenericType && x.GetGenericTypeDefinition() == typeof(ITypeAlias<>));
	}
}
