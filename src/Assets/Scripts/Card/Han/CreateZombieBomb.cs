/*
 * Spawns a zombie bomb at a target point and starts its explosion. CreateBomb takes a boxed
 * BombInfo and picks the enemy's skill whose type is 14. It fills an ItemUseData with fixed timing
 * and range, then sends it as ZOMBIEEXPLOSION_CREATE to the spawned object.
 */
using UnityEngine;

public class CreateZombieBomb : MonoBehaviour
{
    public CreateZombieBomb()
    {
    }

    private void Awake()
    {
    }

    private void OnDestroy()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void CreateBomb(object _arg)
    {
        // The cast throws if _arg is not a boxed BombInfo.
        CreateZombieBomb.BombInfo bombInfo = (CreateZombieBomb.BombInfo)_arg;
        GameObject gameObject = ResoucesLoading.Instance.Instantiate(ResoucesLoading.ENEMYZOMBIEBOMB, bombInfo.m_target, Quaternion.identity);
        ItemUseData itemUseData = new ItemUseData();
        // Checks skill_1 to skill_3 in order and stops at the first of type 14, e.g. skill_2; with
        // no match the id stays "-1".
        for (int i = 1; i <= 3; i++)
        {
            itemUseData.Item_ID = enemyAI.Instance().getById(bombInfo.m_ID, "skill_" + i);
            if (boss_skill.Instance().getIntById(itemUseData.Item_ID, "skill_type") == 14)
            {
                break;
            }
            itemUseData.Item_ID = "-1";
        }
        itemUseData.Shot_gap = 0.5f;
        itemUseData.Shot_time = 5f;
        itemUseData.Item_range = 100f;
        itemUseData.Item_damage_lower = 0f;
        itemUseData.Item_damage_upper = 0f;
        itemUseData.Item_type = 10;
        vp_TargetEvent<Vector3, DamageInfo.DamageType, ItemUseData>.Send(gameObject.gameObject, EventName.ZOMBIEEXPLOSION_CREATE, bombInfo.m_target, DamageInfo.DamageType.ZombieExplosion, itemUseData, vp_TargetEventOptions.DontRequireReceiver);
    }

    public struct BombInfo
    {
        public string m_ID;

        public Vector3 m_target;
    }
}
