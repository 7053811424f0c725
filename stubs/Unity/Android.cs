// Stand-in for the Unity engine's Android bridge: AndroidJavaObject/AndroidJavaClass call the C# stand-in type named like the Java class; AndroidJavaProxy methods are invoked by name.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // The C# type whose full name is the Java class name; null makes a plain handle.
        readonly Type type;

        public AndroidJavaObject(string className, params object[] args)
        {
            type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Static(methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)Static(methodName, args);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            var flags = BindingFlags.Public | BindingFlags.Static;
            FieldInfo field = JavaType().GetField(fieldName, flags);
            return (FieldType)(field != null ? field.GetValue(null) : JavaType().GetProperty(fieldName, flags).GetValue(null));
        }

        object Static(string methodName, object[] args)
        {
            MethodInfo method = JavaType().GetMethods(BindingFlags.Public | BindingFlags.Static)
                .First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            return method.Invoke(null, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        Type JavaType()
        {
            if (type == null)
                throw new InvalidOperationException("No Java class stand-in for this object");
            return type;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface)
        {
        }

        // Calls this proxy's own method of that name (public or not), as the Java side calling the interface.
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            MethodInfo method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null) as AndroidJavaObject;
        }
    }
}
