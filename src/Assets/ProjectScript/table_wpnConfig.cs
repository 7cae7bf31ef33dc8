/*
 * Holds one wpnConfig reader; Instance creates it lazily within a lock and hands "wpnConfig" to
 * the inherited Load before returning the shared object.
 */
using UnityEngine;
public class wpnConfig : CSVReader
{
	private static volatile wpnConfig _instance = null;
	private static readonly object lockHelper = new object();
	public wpnConfig() {
    }

    public static wpnConfig Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new wpnConfig();
				}
                _instance.Load("wpnConfig");
            }
        }
        return _instance;
    }
}
