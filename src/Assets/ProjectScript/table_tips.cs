/*
 * Provides a single tips reader, created under a lock on first request, where "tips" is also
 * passed to the inherited Load.
 */
using UnityEngine;
public class tips : CSVReader
{
	private static volatile tips _instance = null;
	private static readonly object lockHelper = new object();
	public tips() {
    }

    public static tips Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new tips();
				}
                _instance.Load("tips");
            }
        }
        return _instance;
    }
}
