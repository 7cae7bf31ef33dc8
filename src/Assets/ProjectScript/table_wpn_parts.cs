/*
 * Gives one shared wpn_parts reader: when none exists, Instance locks, constructs it and loads
 * "wpn_parts" via the inherited Load, then returns it.
 */
using UnityEngine;
public class wpn_parts : CSVReader
{
	private static volatile wpn_parts _instance = null;
	private static readonly object lockHelper = new object();
	public wpn_parts() {
    }

    public static wpn_parts Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new wpn_parts();
				}
                _instance.Load("wpn_parts");
            }
        }
        return _instance;
    }
}
