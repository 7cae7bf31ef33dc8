/*
 * Tracks hit points for one breakable piece of a cover object and handles DAMAGE events sent to
 * its GameObject. Start copies the maximum from the parent's BlindageHP, and BlindageHP later
 * refills both values when a new level starts. A hit counts only when player or partner bullets
 * strike a piece whose parent is not barrier_shiTou, or enemy bullets strike one whose parent is.
 * At zero HP the piece plays the parent's ef_yanti_posui particles and hides itself, and some
 * pieces also hide a paired sibling.
 */
using System;
using UnityEngine;
using System.Diagnostics.Contracts;



public class BlindageDamage : MonoBehaviour
{
    [SerializeField]
    private float m_maxHp;
    [SerializeField]
    private float m_currentHp;

    private GameObject m_boomEffect;
	private AudioSource m_audio;
    public float MaxHp
    {
        get
        {
            return m_maxHp;
        }
        set
        {
            m_maxHp = value;
        } 
    }
    public float CurrentHp
    {
        get
        {
            return m_currentHp;
        }
        set
        {
            m_currentHp = value;
        } 
    }
    void Awake()
    {
		// This registration is paired with the Unregister call in OnDestroy.
		vp_TargetEvent<DamageInfo>.Register(gameObject, EventName.DAMAGE, Damage);
		m_audio = GetComponentInParent<AudioSource> ();
		ColliderCache.Instance.Add (gameObject, gameObject);
    }

    void Start()
    {
        m_maxHp = transform.parent.GetComponent<BlindageHP>().MaxHp;
        m_currentHp = m_maxHp;
        //砖体子对象
        m_boomEffect = gameObject.transform.parent.Find("ef_yanti_posui").gameObject;
    }

    public virtual void Damage(DamageInfo damage)
    {
        // Pieces that are already broken ignore further hits.
        if (m_currentHp <= 0)
        {
            return;
        }

        if ((damage.Type == DamageInfo.DamageType.PlayerBullet || damage.Type == DamageInfo.DamageType.PartnerBullet) && transform.parent.name != "barrier_shiTou" || (damage.Type == DamageInfo.DamageType.EnemyBullet && transform.parent.name == "barrier_shiTou"))
		{
			if (damage.Type == DamageInfo.DamageType.PlayerBullet)
			{
				Transform item = damage.AttackItem;
				vp_TargetEvent<DamageInfo>.Send (item, EventName.SHOW_BULLETEFFECT, damage, vp_TargetEventOptions.DontRequireReceiver);
			}
			BattleUtil.AttackStu data = new BattleUtil.AttackStu();
			// GetDamage overwrites damage.DamageF with the computed value, replacing whatever the
			// sender set.
			GetDamage(damage,data);
			if (damage.DamageF > 0)
			{
				// HP is clamped at 0 so it never goes negative.
				m_currentHp = Mathf.Max(m_currentHp - damage.DamageF, 0);
			}

			if (m_currentHp <= 0)
			{
				AudioMusicManager.Play3DEffectByID ("fight_stone_broken",m_audio);
				vp_GlobalEvent<int>.Send ("GUIDE_START", 13);
				//播放Hit碰撞预置体动画
				m_boomEffect.GetComponent<ParticleSystem>().Play();
				Disappear(this.gameObject);
				checkOtherBreak();
			}
			else
			{
				TimerUtil.In (0.25f, HitVoice);
			}
		}
    }

    private void GetDamage(DamageInfo damage, BattleUtil.AttackStu attackStu)
    {
		float defence = 0;

		BattleUtil.Instance.GetAttackStu(damage,attackStu);

		// Defence is 0, and Max keeps the base at least 1. Random.Range with int arguments adds 0
		// to 4. For example, attack 10, weight 1.5 and crit 2 give 30, so the final damage is 30
		// to 34.
		float temp = (Mathf.Max(attackStu.attack - defence, 1) * attackStu.attackWeight * attackStu.critDamage) + UnityEngine.Random.Range(0, 5);
		damage.DamageF = temp;
    }

    private void HitVoice()
    {
    }

    private void checkOtherBreak()
    {

        // Pieces break in pairs: break_1 also hides break_2, break_3 hides break_4, and break_5
        // hides break_6.
        if (gameObject.name == "break_1")
        {
            Disappear(gameObject.transform.parent.Find("break_2").gameObject);
        }
        if (gameObject.name == "break_3")
        {
            Disappear(gameObject.transform.parent.Find("break_4").gameObject);
        }
        if (gameObject.name == "break_5")
        {
            Disappear(gameObject.transform.parent.Find("break_6").gameObject);
        }
    }

    private void Disappear(GameObject o)
    {

        o.SetActive(false);
    }

    void OnDestroy()
    {
        vp_TargetEvent<DamageInfo>.Unregister(this.gameObject, EventName.DAMAGE, Damage);
    }
}
