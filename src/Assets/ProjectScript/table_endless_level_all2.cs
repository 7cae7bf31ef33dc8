/*
 * Shares one CSVReader loaded from the "endless_level_all2" resource; Instance() creates it under
 * a lock and calls Load only at that moment of creation.
 */
using UnityEngine;
public class endless_level_all2 : CSVReader
{
	private static volatile endless_level_all2 _instance = null;
	private static readonly object lockHelper = new object();
	public endless_level_all2() {
    }

    public static endless_level_all2 Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new endless_level_all2();
                    _instance.Load("endless_level_all2");
				}
			}
        }
        return _instance;
    }
}
