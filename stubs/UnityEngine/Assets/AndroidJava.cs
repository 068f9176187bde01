// Stands in for the Unity engine's Java bridge: this is not Android, there is no Java VM, so making a
// Java object or class throws as the engine does off the device ("Init'd AndroidJavaObject with null ptr!").
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) => throw new Exception("JNI: Init'd AndroidJavaObject with null ptr! (" + className + ": no Java VM off Android)");
        public T Call<T>(string methodName, params object[] args) => default;
        public T GetStatic<T>(string fieldName) => default;
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
