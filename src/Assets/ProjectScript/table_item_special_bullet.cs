/*
 * Shares one CSVReader loaded from the "item_special_bullet" resource; Instance() creates it under
 * a lock and calls Load whenever it finds no instance exists yet.
 */
using UnityEngine;
public class item_special_bullet : CSVReader
{
	private static volatile item_special_bullet _instance = null;
	private static readonly object lockHelper = new object();
	public item_special_bullet() {
    }

    public static item_special_bullet Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new item_special_bullet();
				}
                _instance.Load("item_special_bullet");
            }
        }
        return _instance;
    }
}
