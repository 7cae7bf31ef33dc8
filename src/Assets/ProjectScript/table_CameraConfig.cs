/*
 * Shares one CSVReader loaded from the "CameraConfig" resource; Instance() creates it under a lock
 * and calls Load whenever no instance exists yet.
 */
using UnityEngine;
public class CameraConfig : CSVReader
{
	private static volatile CameraConfig _instance = null;
	private static readonly object lockHelper = new object();
	public CameraConfig() {
    }

    public static CameraConfig Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new CameraConfig();
				}
                _instance.Load("CameraConfig");
            }
        }
        return _instance;
    }
}
