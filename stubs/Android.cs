// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject). The Android side of the game
// is not in this program: each call is logged, and answers that the start program registered for a class
// and method are given back; an unregistered call gives the default value.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // Answers by "class.method" (or "class.field" for GetStatic), given the call's arguments.
        public static readonly Dictionary<string, Func<object[], object>> Answers = new Dictionary<string, Func<object[], object>>();

        protected readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        protected T answer<T>(string member, object[] args)
        {
            Func<object[], object> answer;
            object result = Answers.TryGetValue(className + "." + member, out answer) ? answer(args) : null;
            Debug.Log(string.Format("android: {0}.{1}({2}) -> {3}", className, member, string.Join(", ", args.Select(a => a ?? "null")), result ?? "default"));
            return result is T t ? t : default(T);
        }

        public void Call(string methodName, params object[] args)
        {
            answer<object>(methodName, args);
        }

        public void Dispose()
        {
        }

        public override string ToString()
        {
            return className;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return answer<T>(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            return answer<T>(fieldName, new object[0]);
        }
    }
}
