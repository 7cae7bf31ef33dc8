/*
 * Shares one CSVReader loaded from the "level_26" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_26 : CSVReader
{
	private static volatile level_26 _instance = null;
	private static readonly object lockHelper = new object();
	public level_26() {
    }

    public static level_26 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_26();
				}
                _instance.Load("level_26");
            }
        }
        return _instance;
    }
}
