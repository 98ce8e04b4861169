/*
 * An empty attribute whose constructor accepts a type and discards it.
 */
using UnityEngine;

using System;

public sealed class MonoPInvokeCallbackAttribute : Attribute {
	public MonoPInvokeCallbackAttribute(Type type) {}
}
