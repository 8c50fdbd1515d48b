// Stand-in for the Unity engine's bridge to Android's Java classes (AndroidJavaObject,
// AndroidJavaClass): there is no Java here, so each construction and call is recorded in
// Host.androidCalls and answers the default: an empty object for an object, zero or null else.
namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal string m_ClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
			Record("new " + className, args);
		}

		internal AndroidJavaObject()
		{
		}

		static string Describe(object arg)
		{
			AndroidJavaObject obj = arg as AndroidJavaObject;
			return obj != null ? obj.m_ClassName : arg == null ? "null" : arg.ToString();
		}

		internal static void Record(string what, object[] args)
		{
			string[] parts = new string[args == null ? 0 : args.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				parts[i] = Describe(args[i]);
			}
			Host.androidCalls.Add(what + "(" + string.Join(", ", parts) + ")");
		}

		internal static T Answer<T>(string what)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				AndroidJavaObject result = new AndroidJavaObject();
				result.m_ClassName = what;
				return (T)(object)result;
			}
			return default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			Record(m_ClassName + "." + methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Record(m_ClassName + "." + methodName, args);
			return Answer<T>(m_ClassName + "." + methodName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Record(m_ClassName + "." + methodName, args);
			return Answer<T>(m_ClassName + "." + methodName);
		}

		public T GetStatic<T>(string fieldName)
		{
			Record(m_ClassName + "." + fieldName, null);
			return Answer<T>(m_ClassName + "." + fieldName);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			m_ClassName = className;
		}
	}
}
