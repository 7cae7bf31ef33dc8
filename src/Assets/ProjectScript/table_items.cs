/*
 * Shares one CSVReader loaded from the "items" resource; Instance() creates it under a lock,
 * calling Load whenever no instance exists yet.
 */
using UnityEngine;
public class items : CSVReader
{
	private static volatile items _instance = null;
	private static readonly object lockHelper = new object();
	public items() {
    }

    public static items Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new items();
				}
                _instance.Load("items");
            }
        }
        return _instance;
    }
}
