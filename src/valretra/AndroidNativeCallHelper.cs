/*
 * Lets subclasses call static methods on a Java class whose name they supply. Each call opens an
 * AndroidJavaClass and disposes of it afterwards. The void overload discards any exception, while
 * the typed overload passes exceptions on to the caller.
 */
using UnityEngine;
using System;

namespace valretra
{
    /// <summary>
    /// AndroidのJavaクラスを参照してメソッドコールするための補助クラス
    /// </summary>
    public abstract class AndroidNativeCallHelper
    {
        protected abstract string get_java_class_name();

        protected void call_static(string method, params object[] args)
        {
            try
            {
                using (AndroidJavaClass javaClass = new AndroidJavaClass(get_java_class_name()))
                {
                    javaClass.CallStatic(method, args);
                }
            }
            catch (Exception)
            {
            }
        }
        protected R call_static<R>(string method, params object[] args)
        {
            try
            {
                using (AndroidJavaClass javaClass = new AndroidJavaClass(get_java_class_name()))
                {
                    return javaClass.CallStatic<R>(method, args);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
