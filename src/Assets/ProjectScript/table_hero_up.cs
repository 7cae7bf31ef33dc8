/*
 * Shares one CSVReader loaded from the "hero_up" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class hero_up : CSVReader
{
	private static volatile hero_up _instance = null;
	private static readonly object lockHelper = new object();
	public hero_up() {
    }

    public static hero_up Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new hero_up();
				}
                _instance.Load("hero_up");
            }
        }
        return _instance;
    }
}
