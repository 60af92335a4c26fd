/*
 * Callback for a reply that carries an error and a Hashtable; ClickToLogInNOut.meHandler reads the
 * result only when error is null.
 */
using System.Collections;

public delegate void HashtableCallback(string error, Hashtable result);
