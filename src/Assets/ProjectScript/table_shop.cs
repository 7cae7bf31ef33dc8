/*
 * Lazily makes one shop reader inside a lock and calls the inherited Load with "shop"; later
 * Instance calls reuse it.
 */
using UnityEngine;
public class shop : CSVReader
{
	private static volatile shop _instance = null;
	private static readonly object lockHelper = new object();
	public shop() {
    }

    public static shop Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new shop();
				}
                _instance.Load("shop");
            }
        }
        return _instance;
    }
}
