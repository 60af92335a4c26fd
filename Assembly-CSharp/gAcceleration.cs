/*
 * Static tuning values shared by name: a base of 0.25, a border of 0.02, four limits rising from
 * 0.05 to 0.35, and one flag.
 */
using System;

using UnityEngine;

public static class gAcceleration
{
	[NonSerialized]
	public static float @base			= 0.25f;
	[NonSerialized]
	public static float border			= 0.02f;
	[NonSerialized]
	public static float limit1			= 0.05f;
	[NonSerialized]
	public static float limit2			= 0.15f;
	[NonSerialized]
	public static float limit3			= 0.25f;
	[NonSerialized]
	public static float limit4			= 0.35f;
	
	[NonSerialized]
	public static bool zIsLessThanZero;
}
