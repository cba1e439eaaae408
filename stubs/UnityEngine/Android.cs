// Part of the stand-in for the Unity 3.x engine: the Java bridge. A Java class name is answered by
// the C# class of the same full name (the Java-side stand-ins in stubs/Plugins), by reflection.
using System;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal Type m_Type;
		internal object m_Object;

		internal AndroidJavaObject()
		{
		}

		internal AndroidJavaObject(object instance)
		{
			m_Object = instance;
			m_Type = instance.GetType();
		}

		public AndroidJavaObject(string className, params object[] args)
		{
			m_Type = Lookup(className);
			m_Object = Activator.CreateInstance(m_Type, Unwrap(args));
		}

		internal static Type Lookup(string className)
		{
			Type t = Engine.FindType(className);
			if (t == null)
				throw new Exception("java.lang.ClassNotFoundException: " + className);
			return t;
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(m_Object, methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Convert<T>(Invoke(m_Object, methodName, args));
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Invoke(null, methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Convert<T>(Invoke(null, methodName, args));
		}

		public T Get<T>(string fieldName)
		{
			return Convert<T>(Member(m_Object, fieldName));
		}

		public T GetStatic<T>(string fieldName)
		{
			return Convert<T>(Member(null, fieldName));
		}

		/// <summary>
		/// This is empty in this stub, unlike Unity, where Dispose releases the Java object
		/// reference behind the wrapper.
		/// </summary>
		public void Dispose()
		{
		}

		object Member(object target, string name)
		{
			BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
			FieldInfo f = m_Type.GetField(name, flags);
			if (f != null)
				return f.GetValue(target);
			PropertyInfo p = m_Type.GetProperty(name, flags);
			if (p != null)
				return p.GetValue(target, null);
			throw new Exception("java.lang.NoSuchFieldError: " + name);
		}

		object Invoke(object target, string methodName, object[] args)
		{
			BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
			object[] plain = Unwrap(args);
			// The first public method with a matching name and argument count is called, whatever
			// its argument types. Unity instead resolves the Java method from a signature built
			// from the argument types.
			foreach (MethodInfo m in m_Type.GetMethods(flags))
			{
				if (m.Name == methodName && m.GetParameters().Length == plain.Length)
				{
					try
					{
						return m.Invoke(target, plain);
					}
					catch (TargetInvocationException ex)
					{
						throw ex.InnerException;
					}
				}
			}
			throw new Exception("java.lang.NoSuchMethodError: " + methodName);
		}

		static object[] Unwrap(object[] args)
		{
			if (args == null)
				return new object[0];
			object[] plain = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
				plain[i] = args[i] is AndroidJavaObject ? ((AndroidJavaObject)args[i]).m_Object : args[i];
			return plain;
		}

		static T Convert<T>(object value)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return value == null ? default(T) : (T)(object)new AndroidJavaObject(value);
			if (value == null)
				return default(T);
			return (T)System.Convert.ChangeType(value, typeof(T));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			m_Type = Lookup(className);
		}
	}

	public static class JavaVM
	{
		/// <summary>
		/// Both methods always return 0 and do nothing, unlike Unity, where they attach or detach
		/// the calling thread to the Java VM.
		/// </summary>
		public static int AttachCurrentThread()
		{
			return 0;
		}

		public static int DetachCurrentThread()
		{
			return 0;
		}
	}
}
