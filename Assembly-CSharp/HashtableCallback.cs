using System.Collections;

public delegate void HashtableCallback(string key, Hashtable table);
