/*
 * Empty component without fields or methods of its own.
 */
using UnityEngine;

public class HitPoint: MonoBehaviour
{

}
