/*
 * Process-wide counters and options kept in static fields. SaveMe spends spSaveme, adds to
 * totalLuna, and persists both through gVariables.setGameData.
 */
using System;

using UnityEngine;

public static class gameData
{
	[NonSerialized]
	public static int itemShield;
	[NonSerialized]
	public static int itemLaser;
	[NonSerialized]
	public static int itemMagnet;
	[NonSerialized]
	public static int itemInvisible;
	[NonSerialized]
	public static int itemLightKeeper;
	[NonSerialized]
	public static int totalLuna;
	[NonSerialized]
	public static int optionMusic;
	/// <summary>
	/// SaveMe plays its sounds only when this is 0.
	/// </summary>
	[NonSerialized]
	public static int optionSfx;
	[NonSerialized]
	public static int spPurangi = 3;
	[NonSerialized]
	public static int spSaveme = 3;
		
	[NonSerialized]
	public static int gotoMenu = 1;
	[NonSerialized]
	public static int isStoryMode = 1;
}
