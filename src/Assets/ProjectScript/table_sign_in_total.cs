/*
 * Keeps one sign_in_total reader; the first Instance call builds it under a lock and passes
 * "sign_in_total" to the inherited Load, and every later call reuses it.
 */
using UnityEngine;
public class sign_in_total : CSVReader
{
	private static volatile sign_in_total _instance = null;
	private static readonly object lockHelper = new object();
	public sign_in_total() {
    }

    public static sign_in_total Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new sign_in_total();
				}
                _instance.Load("sign_in_total");
            }
        }
        return _instance;
    }
}
