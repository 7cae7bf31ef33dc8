/*
 * Shares one CSVReader loaded from the "item_shop" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class item_shop : CSVReader
{
	private static volatile item_shop _instance = null;
	private static readonly object lockHelper = new object();
	public item_shop() {
    }

    public static item_shop Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new item_shop();
				}
                _instance.Load("item_shop");
            }
        }
        return _instance;
    }
}
