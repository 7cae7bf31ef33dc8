/*
 * Shares one CSVReader loaded from the "equip_up" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class equip_up : CSVReader
{
	private static volatile equip_up _instance = null;
	private static readonly object lockHelper = new object();
	public equip_up() {
    }

    public static equip_up Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new equip_up();
				}
                _instance.Load("equip_up");
            }
        }
        return _instance;
    }
}
