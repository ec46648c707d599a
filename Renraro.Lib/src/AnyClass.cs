/*
 * Wraps any object so its methods, properties and fields can be reached by name through
 * reflection, with COM objects handled by late-bound property get and set. Setting Instance also
 * caches its Type, which every member lookup uses. AsyncInvoke defers a method call with a Windows
 * Forms timer stored in invokeList, and timer_Tick later removes that entry, makes the call and
 * disposes the timer. The static GetDescription reads a value's DescriptionAttribute text.
 */
using Renraro.Lib.Exceptions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;

namespace Renraro
{
	[System.Reflection.Obfuscation(Feature = "warn-on-reflection", Exclude = true)]
	public class AnyClass
	{
		public Type Type { get; private set; }
		[System.Reflection.Obfuscation(Feature = "warn-on-reflection", Exclude = true)]
		private object _instance;
		public object Instance
		{
			get
			{
				return _instance;
			}
			set
			{
				_instance = value;
				// Type is refreshed on every assignment, so Type and Instance stay in step, and
				// assigning null throws here.
				Type = _instance.GetType();

			}
		}
		public System.Globalization.CultureInfo CultureInfo { get; set; } = System.Globalization.CultureInfo.CurrentCulture;
		[System.Reflection.Obfuscation(Feature = "warn-on-reflection", Exclude = true)]
		private static BindingFlags constructionFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.CreateInstance;
		[System.Reflection.Obfuscation(Feature = "warn-on-reflection", Exclude = true)]
		private static BindingFlags methodFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod;
		[System.Reflection.Obfuscation(Feature = "warn-on-reflection", Exclude = true)]
		private static BindingFlags fieldPropertyFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		public AnyClass(object anyClassInstance)
		{
			ArgumentValidation.ThrowIfNull(anyClassInstance, nameof(anyClassInstance));
			Instance = anyClassInstance;
		}

		public AnyClass(Type type, object[] args)
		{
			try
			{
				Instance = Activator.CreateInstance(type, constructionFlags, null, args, null);
			}
			catch (Exception e)
			{
				// Any failure, including no matching constructor, is rethrown as
				// NotSupportedException with the original exception kept as the inner exception.
				throw new NotSupportedException("AnyClass Cannot create an instance of the specified type for the following reason: " + e.Message, e);
			}
		}

		public AnyClass(string assemblyName, string typeName, object[] args)
		{
			try
			{
				// The assembly file is looked for in the folder of the executing assembly, joined
				// with a backslash.
				string s = System.Reflection.Assembly.GetExecutingAssembly().Location;
				s = System.IO.Path.GetDirectoryName(s);
				System.Reflection.Assembly o = System.Reflection.Assembly.LoadFrom(s + @"\" + assemblyName);

				Type t = o.GetType(typeName);
				// This overload matches only public constructors, unlike the Type overload.
				Instance = Activator.CreateInstance(t, args);
			}
			catch (Exception e)
			{
				throw new NotSupportedException("AnyClass Cannot create an instance of the specified type for the following reason: " + e.Message, e);
			}
		}

		public object Invoke(string methodName, params object[] args)
		{
			// Static is in methodFlags, so static methods are found too, and the instance is
			// ignored for them.
			return this.Type.InvokeMember(methodName, methodFlags, null, _instance, args, CultureInfo);

		}

		/// <summary>
		/// later is the delay in milliseconds. With absorbRepeat set, a call still pending for the
		/// same method only gets new args and a restarted timer: three calls 100 ms apart with
		/// later 300 run once, with the last args, 300 ms after the third.
		/// </summary>
		public void AsyncInvoke(string methodName, int later, bool absorbRepeat, params object[] args)
		{
			if (absorbRepeat)
			{
				Timer timer = null;
				if (invokeList.ContainsKey(methodName))
				{
					timer = invokeList[methodName].Timer;
					invokeList[methodName].Args = args;
					timer.Stop();
					timer.Start();
					return;
				}
			}
			callInvoke call = new callInvoke();
			call.Args = args;
			call.MethodName = methodName;
			call.Timer = new Timer();
			call.Timer.Interval = later;
			call.Timer.Tick += new EventHandler(timer_Tick);
			call.Timer.Enabled = true;
			// The tag is also the dictionary key. Absorbing calls share the method-name key so
			// later calls find the pending entry, while other calls get a fresh counter string and
			// each runs on its own.
			call.Timer.Tag = absorbRepeat ? methodName : uniqueId().ToString();
			invokeList.Add((string)call.Timer.Tag, call);
		}
		/// <summary>
		/// The counter is static, so ids differ across all AnyClass instances.
		/// </summary>
		static int uid = 0;
		private int uniqueId()
		{
			return uid++;
		}

		[System.Reflection.Obfuscation(Feature = "warn-on-reflection", Exclude = true)]
		Dictionary<string, callInvoke> invokeList = new Dictionary<string, callInvoke>();
		private class callInvoke
		{
			public Timer Timer;
			public object[] Args;
			public bool Absorbe;
			public string MethodName = "";
			public callInvoke()
			{ }
		}
		private void timer_Tick(object sender, EventArgs e)
		{
			Timer timer = sender as Timer;
			if (timer != null)
			{
				// The timer is disabled first so it cannot tick again while the method runs.
				timer.Enabled = false;
				if (invokeList.ContainsKey((string)timer.Tag))
				{
					callInvoke call = invokeList[(string)timer.Tag];
					// Removed before invoking, so a call that schedules the same method again gets a
					// new entry and timer rather than restarting this one.
					invokeList.Remove((string)timer.Tag);
					try
					{
						this.Type.InvokeMember(call.MethodName, methodFlags, null, _instance, call.Args, CultureInfo);

					}
					finally
					{
						// finally disposes the timer even if the invoked method throws, and that
						// exception still propagates.
						timer.Stop();
						timer.Tick -= new EventHandler(timer_Tick);
						timer.Dispose();
						timer = null;
					}
				}
			}

		}

		public object this[string name]
		{
			[System.Reflection.Obfuscation(Feature = "warn-on-reflection", Exclude = true)]
			get
			{
				// A null args value means a plain, non-indexed member.
				return this[name, null];
			}
			[param: System.Reflection.Obfuscation(Feature = "warn-on-reflection", Exclude = true)]
			set
			{
				this[name, null] = value;
			}
		}
		public object this[string name, params object[] args]
		{
			get
			{

				if (!this.Type.IsCOMObject)
				{
					// An empty or null name maps to Item, the default name C# gives an indexer, so
					// this["", 3] reads the indexer with key 3. A property wins over a field, and
					// args are ignored for fields.
					if (name == "" || name == null) name = "Item";
					PropertyInfo p = Type.GetProperty(name, fieldPropertyFlags);
					if (p != null)
						return p.GetValue(_instance, args);

					FieldInfo f = Type.GetField(name, fieldPropertyFlags);
					if (f == null)
					{
						throw new System.Exception($"The Type '{Type.FullName}' does not have a Property or Field named '{name}'!");
					}
					return f.GetValue(_instance);
				}
				else
					return this.Type.InvokeMember(name, BindingFlags.GetProperty, null, _instance, null, CultureInfo);
			}
			set
			{
				if (!this.Type.IsCOMObject)
				{
					if (name == "" || name == null) name = "Item";
					PropertyInfo p = this.Type.GetProperty(name, fieldPropertyFlags); 
					if (p != null)
					{
						p.SetValue(_instance, value, args);
						return;
					}

					FieldInfo f = this.Type.GetField(name, fieldPropertyFlags);
					if (f == null)
					{
						throw new Exception($"The Type '{Type.FullName}' does not have a Property or Field named '{name}'!");
					}
					f.SetValue(_instance, value);
				}
				else
				{
					// As in the getter, COM objects set through a late-bound property call with no
					// index args.
					this.Type.InvokeMember(name, BindingFlags.SetProperty, null, _instance, new object[] { value }, CultureInfo);
				}
			}
		}
		/// <summary>
		/// Checks properties only, so fields report false.
		/// </summary>
		public bool HasProperty(string name)
		{
			PropertyInfo p = this.Type.GetProperty(name, fieldPropertyFlags);
			return p != null;
		}
		public Type GetPropertyType(string name)
		{
			PropertyInfo p = this.Type.GetProperty(name, fieldPropertyFlags);
			return p != null ? p.PropertyType : null;
		}

		#region Statics ==============================================================

		public static string GetDescription(object obj)
		{
			ArgumentValidation.ThrowIfNull(obj, nameof(obj));
			// ToString gives the field name for an enum value. A value marked with a Description
			// of "Red color" returns that text, and an unmarked value returns its own name.
			FieldInfo fi = obj.GetType().GetField(obj.ToString());
			IEnumerable<System.ComponentModel.DescriptionAttribute> attributes
							  = fi.GetCustomAttributes<System.ComponentModel.DescriptionAttribute>(false);
			return (attributes.FirstOrDefault())?.Description ?? obj.ToString();
		}
	}// class AnyClass

	#endregion

}
