using UnityEngine;

public class DamageManager
{
    public DamageManager()
    {
    }

    public void CreateDamage(DamageInfo.DamageType _damagetype, ItemUseData _item)
    {
        if (_damagetype != DamageInfo.DamageType.ZombieExplosion)
        {
        }
        else
        {
            TimerUtil.InSchedule(0f, PreDamage, 1f);
        }
    }

    private void PreDamage()
    {
    }
}
