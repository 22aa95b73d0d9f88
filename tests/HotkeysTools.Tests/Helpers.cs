using System;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HotkeysTools.Tests
{
	/// <summary>
	/// Reaches the members the program's own forms call, which are not public.
	/// </summary>
	internal static class Private
	{
		public static object Call(object target, string name, params object[] arguments)
		{
			Type type = target as Type ?? target.GetType();
			for(; type != null; type = type.BaseType)
			{
				foreach(MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
				{
					if(method.Name == name && method.GetParameters().Length == arguments.Length)
						return method.Invoke(target is Type ? null : target, arguments);
				}
			}
			throw new MissingMethodException(name);
		}

		public static object Get(object target, string name)
		{
			Type type = target.GetType();
			for(; type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
				if(field != null)
					return field.GetValue(target);
			}
			throw new MissingFieldException(name);
		}

		public static string TempFolder()
		{
			string path = Path.Combine(Path.GetTempPath(), "hktest-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}
	}
}
