/*
 * Lazily creates a single levelGuide reader; when no instance exists yet, Instance locks, creates
 * it if still missing and loads "levelGuide" through the inherited Load.
 */
using UnityEngine;
public class levelGuide : CSVReader
{
	private static volatile levelGuide _instance = null;
	private static readonly object lockHelper = new object();
	public levelGuide() {
    }

    public static levelGuide Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new levelGuide();
				}
                _instance.Load("levelGuide");
            }
        }
        return _instance;
    }
}
