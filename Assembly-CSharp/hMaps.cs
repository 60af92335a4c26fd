/*
 * Holds three static tables of per-stage data, each with one row for each of the game's 20 stages,
 * so a stage number indexes the same row in every table. The tables are mutable shared state:
 * gVariables.storeStageInfo saves the first four columns of stages to PlayerPrefs, and
 * setStageInfo overwrites them from the saved string at load.
 */
using System;
using UnityEngine;

[Serializable]
public class hMaps : MonoBehaviour
{
	/// <summary>
	/// Five values per stage. Only row 0 starts with 1 in column 0. Columns 0 to 3 are saved and
	/// restored by gVariables, but column 4, which ranges from 80 to 290, is never saved, so
	/// changes to it last only for the session.
	/// </summary>
	[NonSerialized]
	public static int[][] stages = new int[20][]
	{
		new int[5] { 1, 0, 0, 0, 80 },
		new int[5] { 0, 0, 0, 0, 80 },
		new int[5] { 0, 0, 0, 0, 90 },
		new int[5] { 0, 0, 0, 0, 120 },
		new int[5] { 0, 0, 0, 0, 170 },
		new int[5] { 0, 0, 0, 0, 170 },
		new int[5] { 0, 0, 0, 0, 170 },
		new int[5] { 0, 0, 0, 0, 170 },
		new int[5] { 0, 0, 0, 0, 230 },
		new int[5] { 0, 0, 0, 0, 230 },
		new int[5] { 0, 0, 0, 0, 230 },
		new int[5] { 0, 0, 0, 0, 290 },
		new int[5] { 0, 0, 0, 0, 180 },
		new int[5] { 0, 0, 0, 0, 180 },
		new int[5] { 0, 0, 0, 0, 180 },
		new int[5] { 0, 0, 0, 0, 240 },
		new int[5] { 0, 0, 0, 0, 200 },
		new int[5] { 0, 0, 0, 0, 200 },
		new int[5] { 0, 0, 0, 0, 200 },
		new int[5] { 0, 0, 0, 0, 280 }
	};

	/// <summary>
	/// Rows vary in length from 8 to 29 entries and do not grow steadily: stage 11 has 29 entries
	/// while stage 12 has 18. Row 0 holds eight zeros.
	/// </summary>
	[NonSerialized]
	public static int[][] stage_maps = new int[20][]
	{
		new int[8],
		new int[8] { 0, 0, 10, 0, 0, 0, 0, 0 },
		new int[9] { 0, 0, 0, 0, 10, 0, 0, 0, 1 },
		new int[12] { 0, 0, 1, 0, 0, 0, 10, 1, 0, 0, 0, 1 },
		new int[17]
		{ 0, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 1, 10, 0, 1, 0, 1 },
		new int[17]
		{ 0, 0, 1, 0, 1, 0, 0, 0, 10, 0, 1, 0, 0, 1, 0, 0, 1 },
		new int[17]
		{ 0, 0, 0, 0, 0, 1, 10, 1, 0, 0, 0, 0, 0, 0, 1, 0, 1 },
		new int[17]
		{ 0, 0, 0, 1, 0, 1, 1, 0, 1, 10, 0, 1, 0, 1, 1, 0, 1 },
		new int[23]
		{ 0, 0, 1, 0, 10, 2, 1, 0, 0, 1, 0, 0, 1, 1, 0, 1, 0, 1, 0, 0, 1, 0, 1 },
		new int[23]
		{ 0, 0, 1, 1, 0, 1, 1, 1, 1, 1, 10, 0, 1, 1, 10, 1, 1, 2, 1, 0, 1, 1, 1 },
		new int[23]
		{ 0, 0, 0, 1, 0, 2, 1, 10, 1, 1, 0, 1, 0, 1, 0, 1, 10, 1, 1, 2, 1, 2, 1 },
		new int[29]
		{
			0, 0, 0, 10, 1, 0, 1, 2, 1, 0, 1, 1, 10, 1, 0, 1, 1, 2, 1, 2, 1, 2, 1, 4,
			4, 4, 4, 4, 4
		},
		new int[18]
		{ 0, 1, 1, 2, 1, 1, 1, 1, 11, 1, 2, 1, 12, 1, 1, 2, 2, 1 },
		new int[18]
		{ 1, 1, 2, 1, 10, 2, 1, 1, 2, 1, 11, 2, 2, 1, 2, 2, 2, 2 },
		new int[18]
		{ 1, 0, 11, 2, 2, 1, 2, 1, 2, 2, 1, 2, 12, 2, 2, 2, 2, 2 },
		new int[24]
		{
			1, 1, 1, 2, 11, 2, 2, 2, 2, 1, 12, 2, 2, 2, 2, 2, 2, 2, 4, 4,
			4, 4, 4, 4
		},
		new int[20]
		{ 1, 1, 2, 2, 11, 2, 2, 2, 2, 2, 2, 2, 2, 12, 2, 2, 2, 2, 2, 2 },
		new int[20]
		{ 1, 12, 1, 2, 2, 2, 2, 2, 2, 3, 2, 2, 12, 2, 3, 3, 3, 2, 2, 3 },
		new int[20]
		{ 1, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 12, 3, 3, 2, 3, 3, 2, 3 },
		new int[28]
		{
			1, 2, 3, 2, 13, 2, 3, 3, 3, 3, 12, 3, 2, 2, 3, 3, 3, 3, 2, 3,
			4, 4, 4, 4, 5, 4, 4, 4
		}
	};

	/// <summary>
	/// Three ascending score thresholds per stage, lowest first. Stages 12 to 18 drop back below
	/// stage 11's values, so thresholds do not rise monotonically across stages.
	/// </summary>
	[NonSerialized]
	public static int[][] score_maps = new int[20][]
	{
		new int[3] { 1500, 1900, 3000 },
		new int[3] { 1500, 1900, 3000 },
		new int[3] { 1600, 2200, 3200 },
		new int[3] { 2000, 3000, 5000 },
		new int[3] { 2800, 4200, 6000 },
		new int[3] { 2800, 4200, 6000 },
		new int[3] { 2800, 4200, 6200 },
		new int[3] { 2800, 4200, 6200 },
		new int[3] { 3400, 6000, 8000 },
		new int[3] { 3400, 6000, 8000 },
		new int[3] { 3700, 6200, 8000 },
		new int[3] { 4200, 7500, 11000 },
		new int[3] { 2800, 4200, 6000 },
		new int[3] { 2800, 4200, 6000 },
		new int[3] { 2800, 4200, 6000 },
		new int[3] { 3700, 5500, 8000 },
		new int[3] { 3700, 7000, 9000 },
		new int[3] { 3700, 6000, 8500 },
		new int[3] { 3200, 6000, 8500 },
		new int[3] { 6000, 9000, 12000 }
	};
}
