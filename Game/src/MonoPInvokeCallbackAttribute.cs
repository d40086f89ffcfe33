/*
 * Marker attribute; its constructor ignores the type argument and stores nothing.
 */
using System;

public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
  public MonoPInvokeCallbackAttribute (Type type) { }
}
