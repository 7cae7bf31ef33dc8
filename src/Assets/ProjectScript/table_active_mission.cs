/*
 * Shares one CSVReader loaded from the "active_mission" resource; Instance() creates it under a
 * lock and calls Load whenever no instance exists yet.
 */
using UnityEngine;
public class active_mission : CSVReader
{
	private static volatile active_mission _instance = null;
	private static readonly object lockHelper = new object();
	public active_mission() {
    }

    public static active_mission Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new active_mission();
				}
                _instance.Load("active_mission");
            }
        }
        return _instance;
    }
}
