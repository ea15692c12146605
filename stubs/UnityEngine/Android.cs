// Stand-in for the Unity engine (UnityEngine): the Java bridge. There is no Java side: each call is
// written to the log with its class, method and arguments.
using System.Text;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        private readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_ClassName = className;
            Debug.Log("AndroidJavaObject new " + className + "(" + Arguments(args) + ")");
        }

        // Used by AndroidJavaClass and for the objects GetStatic answers: nothing to log.
        internal AndroidJavaObject(string className, bool quiet)
        {
            m_ClassName = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaObject " + m_ClassName + "." + methodName + "(" + Arguments(args) + ")");
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaClass " + m_ClassName + "." + methodName + "(" + Arguments(args) + ")");
        }

        // "currentActivity" answers an object standing for the activity; anything else the default.
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject("currentActivity", true);
            }
            return default(FieldType);
        }

        public override string ToString()
        {
            return m_ClassName;
        }

        private static string Arguments(object[] args)
        {
            if (args == null) return string.Empty;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < args.Length; i++)
            {
                if (i > 0) sb.Append(", ");
                object a = args[i];
                if (a == null) sb.Append("null");
                else if (a is string) sb.Append('"').Append((string)a).Append('"');
                else sb.Append(a);
            }
            return sb.ToString();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true)
        {
        }
    }
}
