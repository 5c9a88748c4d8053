// Stand-in for the Boo and UnityScript runtime helpers that scripts converted from UnityScript
// call: value coercion, array index normalising, and late-bound method calls.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType);
			throw new InvalidCastException("Cannot coerce " + value.GetType().Name + " to " + toType.Name);
		}

		/// <summary>A negative index counts from the end.</summary>
		public static int NormalizeArrayIndex(Array array, int index)
		{
			return index < 0 ? array.Length + index : index;
		}
	}
}

namespace UnityScript.Lang
{
	public static class UnityRuntimeServices
	{
		/// <summary>
		/// Calls the named method by reflection. An IEnumerator result on a script is started as a
		/// coroutine and that Coroutine returned, so the caller can yield on it.
		/// </summary>
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.First(x => x.Name == name && x.GetParameters().Length == args.Length);
			object result = m.Invoke(target, args);
			if (result is IEnumerator && scriptBaseType.IsInstanceOfType(target))
				return ((UnityEngine.MonoBehaviour)target).StartCoroutine((IEnumerator)result);
			return result;
		}
	}
}
