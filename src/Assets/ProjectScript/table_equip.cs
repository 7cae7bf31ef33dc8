/*
 * Shares one CSVReader loaded from the "equip" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class equip : CSVReader
{
	private static volatile equip _instance = null;
	private static readonly object lockHelper = new object();
	public equip() {
    }

    public static equip Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new equip();
				}
                _instance.Load("equip");
            }
        }
        return _instance;
    }
}
