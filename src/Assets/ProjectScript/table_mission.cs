/*
 * Returns a single mission reader, built on first use under a lock, where "mission" is also handed
 * to the inherited Load.
 */
using UnityEngine;
public class mission : CSVReader
{
	private static volatile mission _instance = null;
	private static readonly object lockHelper = new object();
	public mission() {
    }

    public static mission Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new mission();
				}
                _instance.Load("mission");
            }
        }
        return _instance;
    }
}
