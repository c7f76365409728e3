// Stand-in for Xamarin.Android's Java bridge: Java.Lang.Object, JavaCast, Java.IO.File and the JNI handle constructors' types.
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer,
        TransferLocalRef,
        TransferGlobalRef
    }

    public interface IJavaObject
    {
        IntPtr Handle { get; }
    }

    public static class Extensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            // A plain managed cast, so it throws unless the object already is a TResult;
            // Xamarin.Android's JavaCast converts through the Java peer instead.
            return (TResult)instance;
        }
    }
}

namespace Java.Lang
{
    /// <summary>
    /// The base of every Android object; here a plain object with no Java peer.
    /// </summary>
    public class Object : IJavaObject
    {
        public Object()
        {
        }

        protected Object(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        public IntPtr Handle
        {
            // Always zero here, as no Java peer exists; Xamarin.Android returns the peer's JNI
            // handle.
            get { return IntPtr.Zero; }
        }
    }

    public interface ICharSequence : IEnumerable<char>
    {
        int Length();
        char CharAt(int index);
        string ToString();
    }

    public sealed class String : Object, ICharSequence
    {
        private readonly string _value;

        public String(string value)
        {
            _value = value ?? string.Empty;
        }

        public int Length()
        {
            return _value.Length;
        }

        public char CharAt(int index)
        {
            return _value[index];
        }

        public override string ToString()
        {
            return _value;
        }

        public IEnumerator<char> GetEnumerator()
        {
            return _value.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

namespace Java.Interop
{
    public static class JavaObjectExtensions
    {
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject
        {
            return (TResult)instance;
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public File(File parent, string child)
            : this(System.IO.Path.Combine(parent.Path, child))
        {
        }

        public string Path { get; private set; }

        public string AbsolutePath
        {
            get { return System.IO.Path.GetFullPath(Path); }
        }

        public bool Exists()
        {
            return System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
        }

        public bool Mkdirs()
        {
            if (Exists())
            {
                return false;
            }
            // A failure throws here, where Java's mkdirs returns false.
            System.IO.Directory.CreateDirectory(Path);
            return true;
        }
    }
}
