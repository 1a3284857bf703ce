// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject, AndroidJavaRunnable):
// a Java class name reaches the C# class of the same full name in any loaded assembly, and its
// methods, fields and properties are called by reflection. runOnUiThread runs the runnable at once
// when the class has no such method.
using System;
using System.Reflection;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic;

		readonly Type type;
		readonly object instance;

		internal AndroidJavaObject(Type type, object instance)
		{
			this.type = type;
			this.instance = instance;
		}

		public AndroidJavaObject(string className, params object[] args)
		{
			type = FindClass(className);
			ConstructorInfo[] ctors = type.GetConstructors(BindingFlags.Instance | Any);
			foreach (ConstructorInfo c in ctors)
			{
				object[] a;
				if (Fit(c.GetParameters(), args ?? new object[0], out a))
				{
					instance = c.Invoke(a);
					return;
				}
			}
			throw new Exception("java.lang.NoSuchMethodError: no constructor of " + className + " for these arguments");
		}

		internal static Type FindClass(string className)
		{
			string name = className.Replace('$', '+');
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType(name);
				if (t != null) return t;
			}
			throw new Exception("java.lang.ClassNotFoundException: " + className);
		}

		static bool Fit(ParameterInfo[] ps, object[] args, out object[] values)
		{
			values = new object[args.Length];
			if (ps.Length != args.Length) return false;
			for (int i = 0; i < ps.Length; i++)
			{
				Type p = ps[i].ParameterType;
				object a = args[i];
				AndroidJavaObject j = a as AndroidJavaObject;
				if (j != null && !p.IsInstanceOfType(j)) a = j.instance;
				if (a == null)
				{
					if (p.IsValueType) return false;
				}
				else if (!p.IsInstanceOfType(a))
				{
					if (!(a is IConvertible) || !(p.IsPrimitive || p == typeof(string))) return false;
					a = Convert.ChangeType(a, p);
				}
				values[i] = a;
			}
			return true;
		}

		object Invoke(string methodName, object[] args, bool isStatic)
		{
			args = args ?? new object[0];
			BindingFlags flags = Any | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			foreach (MethodInfo m in type.GetMethods(flags))
			{
				object[] a;
				if (m.Name != methodName || !Fit(m.GetParameters(), args, out a)) continue;
				try
				{
					return m.Invoke(isStatic ? null : instance, a);
				}
				catch (TargetInvocationException e)
				{
					throw e.InnerException ?? e;
				}
			}
			if (methodName == "runOnUiThread" && args.Length == 1 && args[0] is AndroidJavaRunnable)
			{
				((AndroidJavaRunnable)args[0])();
				return null;
			}
			// A missing method throws a plain Exception naming the Java error in this stub, and an
			// exception from the called method is rethrown as it is, unlike Unity, which raises
			// AndroidJavaException for both.
			throw new Exception("java.lang.NoSuchMethodError: " + type.FullName + "." + methodName);
		}

		object ReadStatic(string fieldName)
		{
			BindingFlags flags = Any | BindingFlags.Static;
			FieldInfo f = type.GetField(fieldName, flags);
			if (f != null) return f.GetValue(null);
			PropertyInfo p = type.GetProperty(fieldName, flags);
			if (p != null) return p.GetValue(null);
			throw new Exception("java.lang.NoSuchFieldError: " + type.FullName + "." + fieldName);
		}

		static T As<T>(object value)
		{
			if (value == null) return default(T);
			if (typeof(T) == typeof(AndroidJavaObject) && !(value is AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(value.GetType(), value);
			if (value is T) return (T)value;
			return (T)Convert.ChangeType(value, typeof(T));
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, args, false); }

		public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args, true); }

		public T CallStatic<T>(string methodName, params object[] args) { return As<T>(Invoke(methodName, args, true)); }

		public T GetStatic<T>(string fieldName) { return As<T>(ReadStatic(fieldName)); }

		/// <summary>
		/// Dispose does nothing in this stub, unlike Unity, which releases the reference it holds
		/// to the Java object.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(FindClass(className), null) { }
	}
}
