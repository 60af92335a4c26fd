using System;
using UnityEngine;

/// <summary>
/// Placement patterns, each [row][column] with five rows and 100 columns (10 units of distance).
/// Rows are written as 50 cells, one cell for every second column, and read through cells:
/// . nothing, g gold orb, r red orb, e enemy, E enemy lv2, t turtle, L lightkeeper, s slow,
/// M magnet, A takeall, I invisible, O dash orange, B dash blue, T tap prompt.
/// </summary>
[Serializable]
public class hOrbs : MonoBehaviour
{
	// The position of a letter is its object code.
	private const string cells = ".greE..tLsMAIOB.....T";

	/// <summary>
	/// Section tables: row 0 is the top lane.
	/// </summary>
	[NonSerialized]
	public static int[][][] section_easy = new int[][][]
	{
		map("...........................ggggggg................",
			"......................ggg.........ggg.............",
			"..gggggggggg...L....gg...............gggggggggg...",
			"......................r.r.r.......................",
			".........................................M........"),
		map("..rrrrrrrr........................................",
			"..........rr.............e........................",
			"............gggggggg....gggggggg....I....gggggggg.",
			"...........................................s......",
			"......................M..........................."),
		map("..................................................",
			"....gggggggg.........................rrrrrrrr.....",
			"gg..........gggggggg....B......gggggg.............",
			"...................................t..............",
			".............A...................................."),
	};

	[NonSerialized]
	public static int[][][] section_normal = new int[][][]
	{
		map("...........e....................................e.",
			"..gggggggg..........rrrrrrrr...........gggggggg...",
			"gg........gg...e..rr........rr....O..gg........gg.",
			"..........................e.......................",
			"......t..................................L........"),
		map("..rrrrrrrr...............gggggggg.................",
			"..........rr...........gg........gg.......e.......",
			"gggg........gggg....e.............gggg.......gggg.",
			"....................................s.............",
			"..........E.........................E............."),
	};

	[NonSerialized]
	public static int[][][] section_hard = new int[][][]
	{
		map("..gggggggg.....e..............e......rrrrrrrr.....",
			"...........e.........e..........e.................",
			"gg..........gggggggg....e...gggg....e......gggg...",
			"......e...........e...........e......e.........e..",
			"...E..........t.........E.........I..........E...."),
		map("........e...........e.........rrrrrrrr..........e.",
			"..rrrrrrrr...e...........e............e...........",
			"...........e.....gggggggg......e.........gggggggg.",
			"....e..........e.........e.........e......e.......",
			"..........t..........E.......B..............E....."),
	};

	[NonSerialized]
	public static int[][][] section_crazy = new int[][][]
	{
		map("....e.....e.....e.....e.....e.....e.....e.....e...",
			"..gggggggg.....e..........rrrrrrrr........e.......",
			".....e.........gggggggg........e.......gggggggg...",
			"..e.....e.....e.....e....e.....e.....e......e.....",
			"...E.....E.....t.....E.....A.....E.....t.....E...."),
		map("..rrrrrrrr....e....e....e....e....gggggggg........",
			".........e....e.......................e......e....",
			"....e.......gggggggg.......e....e.........e....O..",
			".......e...........e....e.......e.......rrrrrrrr..",
			"E.....E.....E.....t.....E......E.....E......E....."),
	};

	/// <summary>
	/// Boss tables: red chains for the flames that hurt the boss, gold to keep the light.
	/// </summary>
	[NonSerialized]
	public static int[][][] boss_easy = new int[][][]
	{
		map("..................................................",
			"..rrrrrrrr......................rrrrrrrr..........",
			"............gggggggg....................gggggg....",
			".....................rrrrrrrr.....................",
			".................................................."),
		map("....rrrrrrrr......................................",
			"...................gggggg.........................",
			"..gg..........................rrrrrrrr............",
			"...........................................gggg...",
			"..................rrrrrrrr........................"),
	};

	[NonSerialized]
	public static int[][][] boss_medium = new int[][][]
	{
		map("..........................rrrrrrrr................",
			"..rrrrrrrr...........e............................",
			"............gggggggg..........L.........rrrrrrrr..",
			"......................e...........................",
			".................................................."),
		map("..................................................",
			"....gggggg..............rrrrrrrr..................",
			"..rrrrrrrr..........e.................gggggggg....",
			"..............e...............................e...",
			"..........................................rrrrrrrr"),
	};

	[NonSerialized]
	public static int[][][] boss_hard = new int[][][]
	{
		map("..rrrrrrrr.........e..............e........e......",
			"..........e.............rrrrrrrr..................",
			"............gggggg.....e...........L....rrrrrrrr..",
			".....e................................e...........",
			"..E..............E..........E..............E......"),
	};

	/// <summary>
	/// The tutorial's seven sections, [section][lane][column] with lane 0 at the bottom (written
	/// top lane first). 1 shows the moves, 2 asks for five orbs, 3 a shield kill, 4 a flame kill,
	/// 5 eating a monster at the top level (mixed colours, so no shield or flame on the way), 6 an
	/// item, 7 a kill by Pina's special.
	/// </summary>
	[NonSerialized]
	public static int[][][] tutorial_map = new int[][][]
	{
		tut("..................................................",
			"...............T..................................",
			"..grgr.............gggggggg...gggggggg...gggggggg.",
			"...............T..................................",
			".................................................."),
		tut("..................................................",
			"..............................ggg.................",
			"..grgr........gggggg....gggggg....gggggg....grgrgr",
			"......................ggg.........................",
			".................................................."),
		tut("..................................................",
			"..................................................",
			"..grgr....gggggggg.....e.......grgr..gggggggg.grgr",
			"..................................................",
			".................................................."),
		tut("..................................................",
			"..................................................",
			"..grgrg...rrrrrrrr.....e.....grgrg...rrrrrrrr.grgr",
			"..................................................",
			".................................................."),
		tut("..................................................",
			"..................................................",
			"....grgrgrgrgrgrgrgrgrgrgrgrgrgrgrgr..e.gr.e.gr.e.",
			"..................................................",
			".................................................."),
		tut("..................................................",
			"......................................I...........",
			"..grgr....M.........gggggg....A......gggg....Igrgr",
			"..............................M...................",
			".................................................."),
		tut("..................................................",
			"..............................................e...",
			"....grgrgrgr......grgrgrgr....grgrgr.........e....",
			"...............................................e..",
			".................................................."),
	};

	private static int[][] map(params string[] rows)
	{
		int[][] pattern = new int[rows.Length][];
		for (int i = 0; i < rows.Length; i++)
		{
			pattern[i] = new int[rows[i].Length * 2];
			for (int j = 0; j < rows[i].Length; j++)
				pattern[i][j * 2] = cells.IndexOf(rows[i][j]);
		}
		return pattern;
	}

	private static int[][] tut(params string[] rows)
	{
		int[][] pattern = map(rows);
		Array.Reverse(pattern);
		return pattern;
	}
}
