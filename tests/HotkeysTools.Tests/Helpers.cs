using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;
using Xunit.Abstractions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("HotkeysTools.Tests.ClockTestsFirst", "HotkeysTools.Tests")]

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

		/// <summary>
		/// Runs the action and closes the message box it shows with the answer; gives that box's caption.
		/// </summary>
		public static string CloseMessageBox(Action action, System.Windows.Forms.DialogResult answer = System.Windows.Forms.DialogResult.OK)
		{
			string caption = null;
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach(System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Modal).ToList())
				{
					caption = form.Text;
					form.DialogResult = answer;
				}
			};
			timer.Start();
			try { action(); }
			finally { timer.Dispose(); }
			return caption;
		}

		public static string TempFolder()
		{
			string path = Path.Combine(Path.GetTempPath(), "hktest-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			return path;
		}
	}

	/// <summary>
	/// Runs the clock tests first: one of them needs the clock's tool.dll to be the first assembly
	/// named tool in the process, before any other test compiles and loads a tool.
	/// </summary>
	public class ClockTestsFirst : ITestCollectionOrderer
	{
		public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
		{
			return testCollections.OrderBy(c => c.DisplayName.EndsWith(".ClockTests") ? 0 : 1);
		}
	}
}
