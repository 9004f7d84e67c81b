/*
 * Reads and writes the system clipboard through GUIUtility's non-public static systemCopyBuffer
 * property, which is found by reflection once and cached in a static field.
 */
using System.Reflection;
using System;
using UnityEngine;

public class ClipboardHelper
{
    static PropertyInfo m_systemCopyBufferProperty = null;
    static PropertyInfo GetSystemCopyBufferProperty()
    {
        if (m_systemCopyBufferProperty == null)
        {
            Type T = typeof(GUIUtility);
            m_systemCopyBufferProperty = T.GetProperty("systemCopyBuffer", BindingFlags.Static | BindingFlags.NonPublic);
            // Throws instead of caching null, so every clipBoard access fails the same way if the
            // member cannot be found.
            if (m_systemCopyBufferProperty == null)
                throw new Exception("Can't access internal member 'GUIUtility.systemCopyBuffer' it may have been removed / renamed");
        }
        return m_systemCopyBufferProperty;
    }

    public static string clipBoard // Wrappers around using GUIUtility.systemCopyBuffer
    {
        get
        {
            PropertyInfo P = GetSystemCopyBufferProperty();
            // The target is null because the property is static.
            return (string)P.GetValue(null, null);    // get value of static property systemCopyBuffer
        }
        set
        {
            PropertyInfo P = GetSystemCopyBufferProperty();
            P.SetValue(null, value, null);           // pass to static property systemCopyBuffer (param 2 is null since is an index argument
        }
    }
}
