/*
 * Lazily creates a single wpn_up reader under a lock and calls the inherited Load with "wpn_up"
 * before handing it back.
 */
using UnityEngine;
public class wpn_up : CSVReader
{
	private static volatile wpn_up _instance = null;
	private static readonly object lockHelper = new object();
	public wpn_up() {
    }

    public static wpn_up Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new wpn_up();
				}
                _instance.Load("wpn_up");
            }
        }
        return _instance;
    }
}
