/*
 * Supplies one shared physical_strength reader; when none exists, Instance takes a lock, builds it
 * if still absent and calls Load with "physical_strength" before returning it.
 */
using UnityEngine;
public class physical_strength : CSVReader
{
	private static volatile physical_strength _instance = null;
	private static readonly object lockHelper = new object();
	public physical_strength() {
    }

    public static physical_strength Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new physical_strength();
				}
                _instance.Load("physical_strength");
            }
        }
        return _instance;
    }
}
