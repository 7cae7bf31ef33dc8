/*
 * Shares one CSVReader loaded from the "level_32" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class level_32 : CSVReader
{
	private static volatile level_32 _instance = null;
	private static readonly object lockHelper = new object();
	public level_32() {
    }

    public static level_32 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new level_32();
				}
                _instance.Load("level_32");
            }
        }
        return _instance;
    }
}
