/*
 * Runs a kill combo counter driven by ENEMYDEAD_SHOW. Each kill adds to the count, restarts a 15
 * second timer, shows the number with an animation, particles and sometimes a sound, and forwards
 * the kill as ENEMYDEAD_SHOW2 with a combo value. FixedUpdate drains the timer into a fill bar;
 * when it reaches zero, the count, the headshot run and all visuals are cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class CommboStatus : MonoBehaviour {

    private bool m_isCommboTimeStart;
	private float m_maxCommboTime;
	private float m_commboTime;

	private Text m_commboText;
    private int m_headCount;
	//连击数量
	private int m_commboCount;
	private Image m_commboProgress;
    public float m_audioRandom = 0.5f;
    private string[] m_commbos = new string[]{
        "combo_1",
        "combo_3",
        "combo_4",
    };

    private Image m_image;
	private ParticleSystem ef_kill_guanxiao;
	private Animator m_animator;


    private void Awake()
    {
        vp_GlobalEvent<EnemyModel, int >.Register(EventName.ENEMYDEAD_SHOW, commboShow);
    }
    private void OnDestroy()
    {
        vp_GlobalEvent<EnemyModel, int>.Unregister(EventName.ENEMYDEAD_SHOW, commboShow);

    }

    
    // Use this for initialization
    void Start () {
        m_isCommboTimeStart = false;
		m_maxCommboTime = 15f;
		m_commboTime = m_maxCommboTime;
		m_commboCount = 0;
        m_headCount = 0;
        m_animator = GetComponent<Animator>();
		
		
		m_image = GetComponent<Image>();
		
		m_commboText = GameObject.Find("comboText").GetComponent<Text>();
		m_commboProgress = GameObject.Find("commboProgress").GetComponent<Image>();
		ef_kill_guanxiao = transform.Find("commboProgress/ef_kill_guangxiao").GetComponent<ParticleSystem>();
	}

    void FixedUpdate()
    {
        if (m_isCommboTimeStart)
        {
            showCommboProgress();
        }
    }

    private void commboShow( EnemyModel model, int head )
    {
		// m_commboTime is reset to full both here and when a combo ends, so it is positive on
		// every call and every kill counts.
		if(m_commboTime > 0){
			m_commboCount++;
            // head == 1 extends a run of consecutive headshots; any other kill resets the run to
            // 0.
            if (head == 1)
            {
                m_headCount++;
            }
            else
            {
                m_headCount = 0;
            }
		}
        m_commboTime = m_maxCommboTime; 
		m_isCommboTimeStart = true;
		
		if(m_commboCount > 0){
			GameStatistics.setMaxCommboCount(m_commboCount);
			showCommboCount(m_commboCount);
            // The forwarded value is the headshot run if there is one, otherwise the total count.
            // For example, 5 kills ending in 2 headshots send 2.
            int _tempcomb = m_commboCount;
            if (m_headCount > 0)
            {
                _tempcomb = m_headCount;
            }
            vp_GlobalEvent<EnemyModel, int, int>.Send(EventName.ENEMYDEAD_SHOW2, model, head,_tempcomb);
		}
    }

    //update the commbo bar height according to the prograss 
    private void showCommboProgress()
    {
        
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the timer drains by
        // that step on each physics tick.
        m_commboTime -= Time.deltaTime;
        m_commboProgress.fillAmount = m_commboTime / m_maxCommboTime;
        if (m_commboTime <= 0)
        {
		
            m_isCommboTimeStart = false;
            disableCommboCount();
			m_commboProgress.color = new Color(1,1,1,0);
        }
    }


    private void showCommboCount(int commboCount)
    {
        if ( !this.gameObject.activeInHierarchy )
        {
            return;
        }

        // The first kill of a combo plays no sound. Later kills play a random clip from all three
        // with probability m_audioRandom, 0.5 by default.
        if (commboCount != 1)
        {
            float val = Random.Range(0f, 1f);
            if (val < m_audioRandom && m_commbos.Length > 1 )
            {
                int x = Random.Range(0, m_commbos.Length );
                AudioMusicManager.PlayEffectByID(m_commbos[x], GetComponent<AudioSource>(), 0.25f, false);
            }
        }
        m_image.color = new Color(1, 1, 1, 1);
        m_commboProgress.color = new Color(1, 1, 1, 1);
        m_commboText.color = new Color(1, 1, 1, 1);
        m_commboText.text = commboCount.ToString();
        m_animator.enabled = true;
        m_animator.SetBool("combo",true);
        ef_kill_guanxiao.Play();
        // ResetAni runs 2 seconds later and checks that the object is still active and the
        // animator enabled, because the combo may have ended in the meantime.
        TimerUtil.In(2.0f, ResetAni);
		
    }

    private void ResetAni()
    {
		if(gameObject.activeInHierarchy && m_animator.enabled)
            m_animator.SetBool("combo", false);
       
    }

    private void disableCommboCount()
    {
        m_headCount = 0;
        m_commboCount = 0;
		m_commboTime = m_maxCommboTime;
		m_commboText.color = new Color(1, 1, 1, 0);
        m_image.color = new Color(1, 1, 1, 0);
        m_commboProgress.color = new Color(1, 1, 1, 0);
         m_animator.enabled = false;
    }





}
