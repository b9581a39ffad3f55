/*
 * Moves one enemy along a list of waypoint transforms, draws its health bar, and applies timed
 * status effects set by outside callers. Start calls CSVReader.getMonter with this enemy and its
 * ID, scales hp in hard mode, records the full value and sets the first facing. Each Update, while
 * the game is not over, advances the waypoint index and moves the enemy according to the back,
 * slow and stun flags. It also applies burn damage and handles reaching the path end or dying.
 * BurnEnemy, slowEnemy, backEnemy and StunEnemy only set flags that Update reads, and clear them
 * after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class Enemy : MonoBehaviour
{

    public float mHp;
    public float mSpeed;
    public float mMushroom = 0;
    public float mGold=0;
    public float mDamage;
    public float mResistance;
    bool isRight;
    public string ID;
    public GameObject effectDie;
    bool isBack;
    bool isSlow;
    bool isStun;
    bool isBurn;
    #region Properties
    [SerializeField]
    public float hp
    {
        get { return mHp; }
        set { mHp = value;  }
    }
    [SerializeField]
    public float speed
    {
        get { return mSpeed; }
        set { mSpeed = value; }
    }
    [SerializeField]
    public float mushroom
    {
        get { return mMushroom; }
        set { mMushroom = value;}
    }
    [SerializeField]
    public float gold
    {
        get { return mGold; }
        set { mGold = value; }
    }
    [SerializeField]
    public float damage
    {
        get { return mDamage; }
        set { mDamage = value; }
    }
    #endregion
    #region resistance
    [SerializeField]
    public float resistance
    {
        get { return mResistance; }
        set { mResistance = value;}
    }
    #endregion
    #region member
    public List<Transform> posMove = new List<Transform>();
    /// <summary>
    /// Index into posMove of the waypoint being walked toward; it starts at 1, so the enemy heads
    /// for the second waypoint first.
    /// </summary>
    int i=1;
    GamePlayManager manager;
    /// <summary>
    /// Hp after the hard-mode scaling in Start, used as the denominator of the health bar.
    /// </summary>
    float healthMax;
    public tk2dClippedSprite health;
    public GameObject GoldInceament;
    #endregion
    void Start()
    {
       CSVReader.getMonter(ID,this);
       // Compares the first two waypoints to pick the first facing; the skeleton is flipped once
       // when the path starts out leftward.
       if (posMove[0].position.x > posMove[1].position.x)
        {
            isRight = false;
            GetComponent<SkeletonAnimation>().skeleton.FlipX = !GetComponent<SkeletonAnimation>().skeleton.FlipX;
        }
            else
        {
            isRight = true;
        }
        if(SelectMapController.isHard)
        {
            // Hard mode raises hp before healthMax is recorded, so the bar still starts full; e.g.
            // 100 becomes 170.
            mHp *= 1.7f;
        }
        healthMax =mHp;
        manager = GameObject.FindGameObjectWithTag("Manager").GetComponent<GamePlayManager>();
    }
    void Update()
    {
       if(!GamePlayManager.isGameOver)
        {
            // Clips the bar by the fraction of hp lost: at 30 of 100 hp the clip rect starts at x
            // = 0.7.
            health.ClipRect = new Rect(1 - (mHp / healthMax), 0, 1, 1);
            // A waypoint counts as reached within 0.001 units; the index only advances while a
            // later waypoint exists.
            if (Vector3.Distance(transform.position, posMove[i].position) < 0.001f && i < posMove.Count - 1)
            {
                i++;
                // Flips only when the new segment moves more than 10 units horizontally against
                // the current facing, so small sideways steps keep the old facing.
                if (posMove[i].position.x - posMove[i - 1].position.x > 10 && isRight == false)
                {
                    GetComponent<SkeletonAnimation>().skeleton.FlipX = !GetComponent<SkeletonAnimation>().skeleton.FlipX;
                    isRight = true;
                }
                else if (posMove[i - 1].position.x - posMove[i].position.x > 10 && isRight == true)
                {
                    GetComponent<SkeletonAnimation>().skeleton.FlipX = !GetComponent<SkeletonAnimation>().skeleton.FlipX;
                    isRight = false;

                }
            }
            else if (Vector3.Distance(transform.position, posMove[i].position) < 0.001f && manager.map.Type == "0")
            {
                GamePlayManager.arrEnemies.Remove(gameObject);
                Destroy(gameObject);
                manager.health--;
                manager.Damage();
            }
            else if(manager.map.Type == "1" && Vector3.Distance(transform.position, posMove[posMove.Count - 1].position) < 0.001f )
            {
                // On a map of type "1" the route loops: after the last waypoint the enemy walks
                // back to posMove[0], where the first branch advances it again.
                i = 0;
            }
            if (!isBack)
            {
                // Stun stops forward movement even while slowed; slow alone halves the speed.
                if(isSlow&&!isStun)
                {
                    gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, posMove[i].transform.position, Time.deltaTime * mSpeed/2);
                }
                else if(!isStun)
                {
                    gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, posMove[i].transform.position, Time.deltaTime * mSpeed);
                }
                
            }
            else
            {
                // Knockback moves toward the previous waypoint at five times speed, ignoring slow
                // and stun; with i at 0 the enemy stays put.
                if (i > 0)
                {
                    gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, posMove[i - 1].transform.position, Time.deltaTime * mSpeed * 5);
                }
            }
            if(isBurn)
            {
                // Burn removes 20 hp per second.
                hp -= Time.deltaTime * 20;
            }
            if (hp <= 0)
            {
                AudioController.Play("enemyDie");
                Instantiate(effectDie, transform.position, transform.rotation);    
                if (!GamePlayManager.timeIncrease)
                {
                    manager.IncreaseTime();
                }
                // The reward is mushroom truncated to int, e.g. 2.9 gives 2, and the popup shows
                // the same amount.
                GamePlayManager.golds += (int)mushroom;
                GamePlayManager.arrEnemies.Remove(gameObject);
                GameObject goldPopup= (GameObject)Instantiate(GoldInceament, transform.position, transform.rotation);
                goldPopup.GetComponent<GoldIncreament>().gold = (int)mushroom;
                Destroy(gameObject);
              
            }
        }  
    }
    public void BurnEnemy(float waitTime)
    {
        isBurn = true;
        // Cancelling the pending Burn call restarts the timer, so the burn lasts waitTime from the
        // latest call.
        CancelInvoke("Burn");
       Invoke("Burn", waitTime);
    }
    void Burn()
    {
        isBurn = false;
    }
    public void slowEnemy(float waitTime)
    {
        StartCoroutine(slow(waitTime));
    }
    IEnumerator slow (float waitTime)
    {
        // Each call runs its own coroutine, and the first one to finish clears isSlow even if a
        // later call is still waiting; backPos and Stun work the same way.
        isSlow = true;
        yield return new WaitForSeconds(waitTime);
        isSlow = false;
    }
    public void backEnemy(float waitTime)
    {
        StartCoroutine(backPos(waitTime));
    }
    IEnumerator backPos (float waitTime)
    {
        isBack = true;
        yield return new WaitForSeconds(waitTime);
        isBack = false;
    }
    public void StunEnemy(float waitTime)
    {
        StartCoroutine(Stun(waitTime));
    }
    IEnumerator Stun(float waitTime)
    {
        isStun = true;
        yield return new WaitForSeconds(waitTime);
        isStun = false;
    }
}
