/*
 * Holds one level_title reader, created on demand under a lock; the same locked step passes
 * "level_title" to the inherited Load, and later calls skip the lock.
 */
using UnityEngine;
public class level_title : CSVReader
{
	private static volatile level_title _instance = null;
	private static readonly object lockHelper = new object();
	public level_title() {
    }

    public static level_title Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_title();
				}
                _instance.Load("level_title");
            }
        }
        return _instance;
    }
}
