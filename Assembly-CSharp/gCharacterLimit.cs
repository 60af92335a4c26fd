/*
 * Static bottom and top values, 0 and 1, shared program-wide.
 */
using System;

using UnityEngine;

public static class gCharacterLimit
{
	[NonSerialized]
	public static float bottom	= 0;
	[NonSerialized]
	public static float top		= 1.0f;
}
