/*
 * Three static flags, all false at start, shared across scripts.
 */
using System;

using UnityEngine;

public static class gPetStatus
{
	[NonSerialized]
	public static bool gActiveShield	= false;
	
	[NonSerialized]
	public static bool laserPhase		= false;
	
	[NonSerialized]
	public static bool TakeAllPhase		= false;
}
