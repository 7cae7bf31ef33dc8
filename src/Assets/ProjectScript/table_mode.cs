/*
 * Provides one shared mode reader; the first Instance call locks, constructs it and loads "mode"
 * via the inherited Load, then later calls return it.
 */
using UnityEngine;
public class mode : CSVReader
{
	private static volatile mode _instance = null;
	private static readonly object lockHelper = new object();
	public mode() {
    }

    public static mode Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new mode();
				}
                _instance.Load("mode");
            }
        }
        return _instance;
    }
}
