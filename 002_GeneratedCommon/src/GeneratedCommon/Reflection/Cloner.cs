/*
 * Deep-copies values by walking their RecordTypeInfo. Simple and enum values are shared. Arrays,
 * nullables and aliases recurse into their element or original type. Records get a fresh instance
 * whose fields are copied one by one through accessors.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace GeneratedCommon.Reflection
{
	public static class ClonerExtensions
	{
		public static T DeepClone<T>(this T x) => Cloner.Clone(x);
		/// <summary>
		/// Materializes the sequence so it is cloned as a T[] through the array branch.
		/// </summary>
		public static T[] DeepClone<T>(this IEnumerable<T> x) => Cloner.Clone(x.ToArray());
	}

	public static class Cloner
	{
		public static T Clone<T>(T x)
		{
			var ti = TypeRepository.Get(typeof(T));

			return (T)Clone(x, ti);
		}

		private static object Clone(object x, RecordTypeInfo ti)
		{
			if (ti.IsSimple || ti.IsEnum()) return x;
			else if (x == null) return x;

			if (ti is ArrayTypeInfo a)
			{
				var elem = a.ElementType;
				var cur = x as IList;
				var count = cur.Count;
				var dest = a.GetArray(count);

				for (var i = 0; i < count; i++)
				{
					dest.SetValue(Clone(cur[i], elem), i);
				}

				return dest;
			}
			else if (ti is NullableTypeInfo n)
			{
				return Clone(x, n.ElementType);
			}
			else if (ti is AliasTypeInfo at)
			{
				var val = x as ITypeAlias;
				var res = Clone(val.Value, at.OriginalType);

				return at.GetAlias(res);
			}
			else
			{
				// Clone<T> looks up typeof(T), so a base type is swapped for the runtime type to
				// copy the derived fields too.
				if (ti.IsBase) ti = TypeRepository.Get(x.GetType());

				var instance = ti.GetInstance();
				var src = ti.GetAccessor(x);
				var dst = ti.GetAccessor(instance);

				var complex = (ComplexTypeInfo)ti;

				foreach (var info in complex.Fields)
				{
					dst.Set(info.Index, Clone(src.Get(info.Index), info.Type));
				}

				return instance;
			}
		}
	}
}
