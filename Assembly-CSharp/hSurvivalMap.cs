using System;
using UnityEngine;

/// <summary>
/// Survival tables, one row per stage index. The survival order walks 0, 4, 12, 16, then 1, 5,
/// 13, 17, and so on (PetScript.clearStage); rows 8 to 11 are passed over but kept so every
/// index reads a row.
/// </summary>
[Serializable]
public class hSurvivalMap : MonoBehaviour
{
	/// <summary>
	/// Stage length in distance, 10 for each section of stage_maps_inf.
	/// </summary>
	[NonSerialized]
	public static int[] stages_inf = new int[20]
	{
		30, 40, 50, 60,
		30, 40, 50, 60,
		30, 40, 50, 60,
		30, 40, 50, 60,
		30, 40, 50, 60
	};

	/// <summary>
	/// Scroll speed of the first part, rising along the survival order up to 2.45; the next part
	/// starts at 2.6.
	/// </summary>
	[NonSerialized]
	public static float[] speed_inf = new float[20]
	{
		1.5f, 1.75f, 2f, 2.25f,
		1.55f, 1.8f, 2.05f, 2.3f,
		1.6f, 1.85f, 2.1f, 2.35f,
		1.65f, 1.9f, 2.15f, 2.4f,
		1.7f, 1.95f, 2.2f, 2.45f
	};

	/// <summary>
	/// minusOverlay, minusOverlayAtLv4, plusOverlay, plusOverlayAtLv0. Type 0 is the story's
	/// values; the light fades faster in types 1 and 2.
	/// </summary>
	[NonSerialized]
	public static float[][] overlay_inf = new float[3][]
	{
		new float[4] { 3f, 3.5f, 2.3f, 2.6f },
		new float[4] { 3.3f, 3.8f, 2.3f, 2.6f },
		new float[4] { 3.6f, 4.1f, 2.2f, 2.5f }
	};

	/// <summary>
	/// Section codes as in hMaps.stage_maps: 0 easy to 3 crazy, plus 10 for a pinkme.
	/// </summary>
	[NonSerialized]
	public static int[][] stage_maps_inf = new int[20][]
	{
		new int[3] { 0, 10, 1 },
		new int[4] { 0, 1, 11, 1 },
		new int[5] { 1, 1, 12, 2, 2 },
		new int[6] { 1, 2, 12, 2, 3, 3 },
		new int[3] { 0, 1, 10 },
		new int[4] { 1, 0, 11, 2 },
		new int[5] { 1, 2, 12, 1, 2 },
		new int[6] { 2, 2, 13, 2, 3, 3 },
		new int[3] { 0, 10, 1 },
		new int[4] { 0, 1, 11, 1 },
		new int[5] { 1, 1, 12, 2, 2 },
		new int[6] { 1, 2, 12, 2, 3, 3 },
		new int[3] { 1, 10, 1 },
		new int[4] { 1, 1, 12, 2 },
		new int[5] { 2, 1, 12, 2, 3 },
		new int[6] { 2, 3, 12, 2, 3, 3 },
		new int[3] { 1, 11, 2 },
		new int[4] { 1, 2, 12, 2 },
		new int[5] { 2, 2, 13, 3, 2 },
		new int[6] { 2, 3, 13, 3, 3, 3 }
	};
}
