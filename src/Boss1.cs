/*
 * Runs a boss fight as a timed state machine driven by Update. Each round the boss lifts and
 * throws boxes at the clown, one more box for each health point lost, and one box per round is
 * marked to hold the ball. After the round it either idles until the ball is made to disappear or,
 * if the ball is already destroyed, roars and summons birds, and the last bird starts the next
 * throwing round. Ball hits lower health and can interrupt a throw; at zero health the fight ends
 * with slowed time before the next map.
 */
using UnityEngine;

public class Boss1Hash
{
  public static int IdleTrigger = Animator.StringToHash("Idle");
  public static int ThrowTrigger = Animator.StringToHash("Throw");
  public static int DamagedTrigger = Animator.StringToHash("Damaged");
  public static int RoarTrigger = Animator.StringToHash("Roar");
  public static int DieTrigger = Animator.StringToHash("Die");
}

public class Boss1 : CircusBehaviour
{
  public enum Boss1State
  {
    IDLE,
    THROWING_BOX,
    CALLING_BIRD,
    DAMAGED_WHILE_THROWING_BOX,
    DYING,
    BALL_DISAPPEAR,
    CALLING_BIRD_FIRST_ANIM
  }

  [SerializeField] private int m_HealthPoint;

  /// <summary>
  /// Each bird wave has one more bird than the round's box count, e.g. max health 3 and health 2
  /// give 2 boxes and 3 birds.
  /// </summary>
  private const int BIRD_BONUS = 1;

  [SerializeField] private GameObject m_BoxPrefab;
  [SerializeField] private Transform m_BoxPosition;
  /// <summary>
  /// Indexed up to m_MaxHealthPoint - m_HealthPoint, so it needs one entry per box in the largest
  /// round; m_BirdDelay likewise needs one more entry.
  /// </summary>
  [SerializeField] private float[] m_ThrowBoxDelay;
  [SerializeField] private float m_ThrowTime;

  [SerializeField] private float m_IdleTime;

  [SerializeField] private GameObject[] m_BirdPrefab;
  [SerializeField] private Transform[] m_BirdPosition;
  [SerializeField] private float[] m_BirdDelay;
  [SerializeField] private Transform m_BirdTarget;

  [SerializeField] private Vector3 m_SpecialPos;
  [SerializeField] private float m_SpecialClownX;

  [SerializeField] private Transform m_RightHand;
  [SerializeField] private Transform m_LeftHand;

  [SerializeField] string m_BallExplosion;

  /// <summary>
  /// Clip order: 0 looping music, 1 throw, 2 roar, 3 damaged, 4 die.
  /// </summary>
  [SerializeField] private AudioClip[] m_AudioClips;

  private float m_Time;
  private float m_Gravity;
  private int m_Count;

  /// <summary>
  /// Index of the box in the current round that gets containsBall; drawn from 0 to max minus
  /// current health inclusive, since the int Random.Range excludes its upper bound.
  /// </summary>
  private int m_ContainBallId;

  private int m_MaxHealthPoint;

  private bool m_Lifting;
  private bool m_LockThrow;
  private bool m_BallDestroyed;

  private Boss1State m_State;
  private GameObject m_CurrentBox;
  private AudioSource m_AudioSource;

  /// <summary>
  /// Resets the timer and the per-round counter, so each state's delays are measured from entry;
  /// Damaged sets the state directly to keep m_Count.
  /// </summary>
  public void ChangeState(Boss1State state)
  {
    m_Time = 0.0f;
    m_Count = 0;
    m_State = state;

    switch (m_State)
    {
      case Boss1State.CALLING_BIRD_FIRST_ANIM:
        m_Animator.SetTrigger(Boss1Hash.RoarTrigger);
        break;
    }
  }

  /// <summary>
  /// Only IDLE reacts here, skipping the disappear step and going straight to the roar; in other
  /// states the flag is read when the round ends.
  /// </summary>
  public void OnBallDestroy()
  {
    m_BallDestroyed = true;

    switch (m_State)
    {
      case Boss1State.IDLE:
        ChangeState(Boss1State.CALLING_BIRD_FIRST_ANIM);
        break;
    }
  }

  void Start()
  {
    m_MaxHealthPoint = m_HealthPoint;
    m_State = Boss1State.THROWING_BOX;
    m_Gravity = Physics2D.gravity.magnitude;
    m_ContainBallId = Random.Range(0, m_MaxHealthPoint - m_HealthPoint + 1);
    // Starting the timer 2 seconds short of the first delay makes the first throw come 2 seconds
    // after start.
    m_Time = m_ThrowBoxDelay[0] - 2;

    m_AudioSource = GetComponent<AudioSource>();
    m_AudioSource.clip = m_AudioClips[0];
    m_AudioSource.loop = true;
    m_AudioSource.Play();
  }

  void Update()
  {
    m_Time += Time.deltaTime;

    switch (m_State)
    {
      case Boss1State.DAMAGED_WHILE_THROWING_BOX:
        if (m_Time >= 1f)
        {
          m_LockThrow = false;
          // Rewinding the timer to the last thrown box's delay keeps the gap to the next box
          // unchanged; m_Count is at least 1 here because a box was being lifted.
          m_Time = m_ThrowBoxDelay[m_Count - 1];
          m_Animator.SetTrigger(Boss1Hash.ThrowTrigger);
          m_State = Boss1State.THROWING_BOX;
        }
        break;
      case Boss1State.THROWING_BOX:
        // m_Count == id keeps throws in order, one per delay. A hit during the round lowers health
        // and raises this bound, so that round gets an extra box.
        for (int id = 0; id < m_MaxHealthPoint - m_HealthPoint + 1; ++id)
        {
          if (m_Time >= m_ThrowBoxDelay[id] && m_Count == id)
          {
            ThrowBox(id);
            ++m_Count;
          }
        }
        break;
      case Boss1State.IDLE:
        // Together with the 1 second in BALL_DISAPPEAR, the idle pause lasts m_IdleTime before the
        // 2-second roar.
        if (m_Time >= m_IdleTime - 1)
        {
          var ball = GameObject.FindGameObjectWithTag("Ball");
          if (ball != null)
          {
            ball.GetComponent<Ball>().Disappear();
          }
          
          ChangeState(Boss1State.BALL_DISAPPEAR);
        }
        break;
      case Boss1State.BALL_DISAPPEAR:
        if (m_Time >= 1)
        {
          ChangeState(Boss1State.CALLING_BIRD_FIRST_ANIM);
        }
        break;
      case Boss1State.CALLING_BIRD_FIRST_ANIM:
        if (m_Time >= 2)
        {
          ChangeState(Boss1State.CALLING_BIRD);
        }
        break;
      case Boss1State.CALLING_BIRD:
        for (int id = 0; id < m_MaxHealthPoint - m_HealthPoint + BIRD_BONUS; ++id)
        {
          if (m_Time >= m_BirdDelay[id] && m_Count == id)
          {
            // Incremented before CallBird, because the last bird's ChangeState resets m_Count to 0
            // for the next round; incrementing afterwards would leave it at 1 and box 0 would
            // never be thrown.
            ++m_Count;
            CallBird(id);
          }
        }
        break;
    }

    // While lifting, the box follows the midpoint between the two hands every frame until
    // OnThrowBox releases it.
    if (m_Lifting && (m_CurrentBox != null))
    {
      m_CurrentBox.transform.position = (m_LeftHand.position + m_RightHand.position)/2;
    }
  }

  private void CallBird(int id)
  {
    // Even health uses spawn point and prefab 1, odd health uses 0; for example health 2 picks
    // index 1.
    var position = m_HealthPoint % 2 == 0 ? m_BirdPosition[1].position : m_BirdPosition[0].position;
    var prefab = m_HealthPoint % 2 == 0 ? m_BirdPrefab[1] : m_BirdPrefab[0];
    GameObject bird = Instantiate(prefab, position, Quaternion.identity);
    var targetBird = bird.GetComponent<TargetBird>();
    if (targetBird != null) {
      targetBird.Target = m_BirdTarget;
    }


    // The last bird of the wave starts a new throwing round, with its timer reset to 0 and a new
    // ball box drawn for the larger box count.
    if (id == m_MaxHealthPoint - m_HealthPoint + BIRD_BONUS - 1)
    {
      ChangeState(Boss1State.THROWING_BOX);
      m_ContainBallId = Random.Range(0, m_MaxHealthPoint - m_HealthPoint + 1);
    }
  }

  private void ThrowBox(int id)
  {
    m_Animator.SetTrigger(Boss1Hash.ThrowTrigger);
    m_CurrentBox = Instantiate(m_BoxPrefab, m_BoxPosition.position, Quaternion.identity);

    var hasBall = id == m_ContainBallId;
    m_CurrentBox.GetComponent<Box>().containsBall = hasBall;
    if (hasBall)
    {
      m_BallDestroyed = false;
    }
    m_Lifting = true;
  }

  private void Die()
  {
    if (m_Clown.State != Clown.ClownState.DIEING)
    {
    	m_Clown.State = Clown.ClownState.VICTORY;
    	ChangeState(Boss1State.DYING);
    	m_Animator.SetTrigger(Boss1Hash.DieTrigger);

    	m_Follower.Target = transform;

    	// Invoke runs on scaled time, so at half speed the 2.5 seconds until NextMap take about 5
    	// real seconds.
    	Time.timeScale = 0.5f;

    	StageController.instance.controllable = false;
    	Invoke("NextMap", 2.5f);
    }
  }

  private void NextMap()
  {
  	Time.timeScale = 1.0f;
  	m_AudioSource.Stop();
  	MusicStage.instance.Stop();
  	BossKilled.Execute();
  }

  void CreateEffect(Vector3 position)
  {

    GameObject effect = Resources.Load("Effects/" + m_BallExplosion) as GameObject;

    GameObject _effect = Object.Instantiate(effect);
    _effect.transform.localRotation = effect.transform.localRotation;
    _effect.transform.position = position;
  }

  private void OnCollisionEnter2D(Collision2D col)
  {
    if ((m_State!=Boss1State.DYING) && (col.gameObject.CompareTag("Ball")))
    {
      // Destroying the ball also runs OnDestroy of any Boss1BallDestroyDetector on it.
      CreateEffect(col.contacts[0].point);
      Damaged();
      Destroy(col.gameObject);
    }
  }

  private void Damaged()
  {
    m_Animator.SetTrigger(Boss1Hash.DamagedTrigger);
    --m_HealthPoint;
    if (m_HealthPoint <= 0)
    {
      Die();
    }
    else if (m_State == Boss1State.THROWING_BOX)
    {
      // Only a hit while a box is held pauses the round: the throw is locked for 1 second and then
      // the throw animation is triggered again.
      if (m_Lifting)
      {
        m_Time = 0.0f;
        m_LockThrow = true;
        m_State = Boss1State.DAMAGED_WHILE_THROWING_BOX;
      }
    }
  }

  private void OnThrowBox()
  {
    if (!m_LockThrow)
    {
      m_Lifting = false;
      if (m_CurrentBox != null)
      {
        var bossPos = m_BoxPosition.position;
        var clownPos = m_Clown.transform.position;
        float dx = 0;
        // Past m_SpecialClownX the boss aims at the fixed m_SpecialPos; otherwise at the clown
        // with up to 4 units of random x spread, while the flight time still uses the unspread
        // distance.
        if (clownPos.x >= m_SpecialClownX)
        {
          clownPos = m_SpecialPos;
          dx = bossPos.x - clownPos.x;
        }
        else
        {
          dx = bossPos.x - clownPos.x;
          clownPos.x += Random.Range(-4f, 4f);
        }

        // Short throws get proportionally less time, e.g. m_ThrowTime 2 and dx 4.5 give 1 second.
        var time = dx >= 9 ? m_ThrowTime : m_ThrowTime * dx / 9;
        var velocityX = (clownPos.x - bossPos.x) / time;
        // Solves the ballistic launch so the box lands on the target after time t: with a drop of
        // 2, g 9.81 and t 1, vy = (-2 + 4.905) / 1 ≈ 2.9.
        var velocityY = (clownPos.y - bossPos.y + m_Gravity * time * time / 2) / time;
        m_CurrentBox.GetComponent<Rigidbody2D>().velocity = new Vector2(velocityX, velocityY);
        m_CurrentBox.GetComponent<Box>().ready = true;

        // After the last box of the round the boss goes straight to the birds if the ball is
        // already gone, and otherwise idles until it disappears.
        if (m_Count == m_MaxHealthPoint - m_HealthPoint + 1)
        {
          if (m_BallDestroyed)
          {
            ChangeState(Boss1State.CALLING_BIRD_FIRST_ANIM);
          }
          else
          {
            ChangeState(Boss1State.IDLE);
          }
        }
      }
      PlaySoundThrow();
    }
  }

  private void PlaySoundThrow()
  {
    m_AudioSource.PlayOneShot(m_AudioClips[1]);
  }

  private void PlaySoundRoar()
  {
    m_AudioSource.PlayOneShot(m_AudioClips[2]);
  }

  private void PlaySoundDie()
  {
    m_AudioSource.PlayOneShot(m_AudioClips[4]);
  }

  private void PlaySoundDamaged()
  {
    m_AudioSource.PlayOneShot(m_AudioClips[3]);
  }
}
