/*
 * Shares one CSVReader loaded from the "language" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class language : CSVReader
{
	private static volatile language _instance = null;
	private static readonly object lockHelper = new object();
	public language() {
    }

    public static language Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new language();
				}
                _instance.Load("language");
            }
        }
        return _instance;
    }
}
