/*
 * Five static deltaY step values, rising from 0.02 to 0.05, shared program-wide.
 */
using System;

using UnityEngine;

public static class gMovingPurumi
{
	[NonSerialized]
	public static float deltaY1 = 0.02f;
	[NonSerialized]
	public static float deltaY2 = 0.025f;
	[NonSerialized]
	public static float deltaY3 = 0.03f;
	[NonSerialized]
	public static float deltaY4 = 0.04f;
	[NonSerialized]
	public static float deltaY5 = 0.05f;
		
}
