/*
 * Shares one CSVReader loaded from the "level_16" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_16 : CSVReader
{
	private static volatile level_16 _instance = null;
	private static readonly object lockHelper = new object();
	public level_16() {
    }

    public static level_16 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_16();
				}
                _instance.Load("level_16");
            }
        }
        return _instance;
    }
}
