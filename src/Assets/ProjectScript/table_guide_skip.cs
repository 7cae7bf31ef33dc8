/*
 * Shares one CSVReader loaded from the "guide_skip" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class guide_skip : CSVReader
{
	private static volatile guide_skip _instance = null;
	private static readonly object lockHelper = new object();
	public guide_skip() {
    }

    public static guide_skip Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new guide_skip();
				}
                _instance.Load("guide_skip");
            }
        }
        return _instance;
    }
}
