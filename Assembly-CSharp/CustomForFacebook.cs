using System.Collections;
using System.Collections.Generic;

public class CustomForFacebook {
	/// <summary>
	/// Turns the scores reply into the records TitleMain.parseFacebookRanking reads: best first,
	/// each "score score id name" followed by "_".
	/// </summary>
	public static string rankingRecords(Hashtable result) {
		List<Hashtable> entries = new List<Hashtable>();
		foreach(Hashtable entry in (IList)result["data"])
			entries.Add(entry);
		entries.Sort((a, b) => score(b).CompareTo(score(a)));
		
		string records = string.Empty;
		foreach(Hashtable entry in entries) {
			Hashtable user = (Hashtable)entry["user"];
			records = records + score(entry) + " " + score(entry) + " " + user["id"] + " " + user["name"] + "_";
		}
		return records;
	}
	
	static int score(Hashtable entry) {
		return int.Parse(entry["score"].ToString());
	}
}
