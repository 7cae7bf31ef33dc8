/*
 * Shares one CSVReader loaded from the "item_use" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class item_use : CSVReader
{
	private static volatile item_use _instance = null;
	private static readonly object lockHelper = new object();
	public item_use() {
    }

    public static item_use Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new item_use();
				}
                _instance.Load("item_use");
            }
        }
        return _instance;
    }
}
