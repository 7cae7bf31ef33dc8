/*
 * Declares no members, so adding it to a GameObject only tags that object with this component
 * type.
 */
using UnityEngine;

public class BodyPoint : MonoBehaviour
{

}
