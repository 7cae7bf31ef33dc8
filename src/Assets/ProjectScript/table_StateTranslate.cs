/*
 * Gives one shared StateTranslate reader: the first Instance call creates it inside a lock and
 * passes "StateTranslate" to the inherited Load, and later calls return it directly.
 */
using UnityEngine;
public class StateTranslate : CSVReader
{
	private static volatile StateTranslate _instance = null;
	private static readonly object lockHelper = new object();
	public StateTranslate() {
    }

    public static StateTranslate Instance() {
        if (_instance == null) {
            lock (lockHelper) {
                if (_instance == null) {
					_instance = new StateTranslate();
				}
                _instance.Load("StateTranslate");
            }
        }
        return _instance;
    }
}
