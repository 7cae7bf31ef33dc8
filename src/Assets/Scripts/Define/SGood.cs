/*
 * A plain pair of an id and a count, with no behavior.
 */
using UnityEngine;

public class SGood
{
    public int m_id;
    public int m_count;
}
