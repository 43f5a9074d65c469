/*
 * Runs one play session of a level-based game, driven through PlayerPrefs keys and scene objects
 * looked up by name. Awake and Start reset per-session flags, and when Restart has set the Restart
 * key they launch the stored level at once; otherwise a menu call to StartGame begins play.
 * StartGame turns on player control, scrolling backgrounds, HUD, music chosen by level number and
 * repeating score and diamond counters. Update handles pausing, the game-over teardown with its
 * audio fade, and whichever PlayerPower flag is set, each power spending the "Power Bar" image
 * fillAmount and using coroutines to lift its cooldown. Home and Restart reload the scene, so only
 * PlayerPrefs values carry a session into the next load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using UnityEngine.Advertisements;

public class gamemanager : MonoBehaviour
{
    private Vector3 NewVector;
    public bool GameStarted;
    public GameObject CubesFx;
    public GameObject Cubes2DFx;
    private int randNum; 
    private Rigidbody2D rb;
    /// <summary>
    /// True while slow motion may be used; Update clears it when the bar drops below 0.1 and
    /// SlowMoYield sets it again 3 seconds later.
    /// </summary>
    private bool yieldSlowMo;
    /// <summary>
    /// Fire cooldown flag: Shoot clears it and EnableShoot sets it again 0.1 seconds later, so at
    /// most one shot per press window.
    /// </summary>
    private bool shoot = true;
    /// <summary>
    /// Lockout flag shared by the Beam and Skull powers: false from the moment the bar falls below
    /// 0.25 until FillBeam finishes its 3-second wait.
    /// </summary>
    private bool refillBeam = true;

    public GameObject BeamPower;
    public GameObject Ufo;
    public GameObject MobileControls;

    int purchase;

    void Awake()
    {
       
        yieldSlowMo = true;

        randNum = Random.Range(0, 7);

        // Time.timeScale is global and survives a scene reload, and Restart sets it to 0 before
        // reloading, so it must be put back here.
        Time.timeScale = 1;

        // Cleared on every scene load so each session starts counting spawned rows from zero.
        PlayerPrefs.SetInt("RowSpawned", 0);

        // GetInt returns 0 for a missing key, so on first launch level 1 becomes unlocked.
        if (PlayerPrefs.GetInt("LvlUnlocked") == 0)
        {
            PlayerPrefs.SetInt("LvlUnlocked", 1);
        }

        // Shows the tutorial only on the first launch; storing 1 makes every later load hide it.
        if (PlayerPrefs.GetInt("Tutorial") == 0)
        {
            GameObject.Find("Main Menu").transform.Find("Tutorial").transform.gameObject.SetActive(true);
            GameObject.Find("Player").GetComponent<Animator>().enabled = true;
            PlayerPrefs.SetInt("Tutorial", 1);
        }
        else
        {
            GameObject.Find("Main Menu").transform.Find("Tutorial").transform.gameObject.SetActive(false);
        }
    }

    void Start()
    {
        // Initializes the ads service with test mode off; Start and Restart may call
        // Advertisement.Show afterwards.
        Advertisement.Initialize("YOUR_GAME_ID", false);

        if (PlayerPrefs.GetInt("purchase") == 1)
        {
            Debug.Log("its true");
        }
        if (PlayerPrefs.GetInt("purchase") == 0)
        {
            Debug.Log("its false");
        }
        
        // Update's pause and power handling all require GameStarted, so input is ignored until
        // StartGame finishes.
        GameStarted = false;

        // PlayerPrefs keep values across the reload, so the previous run's game-over flags must be
        // cleared here.
        PlayerPrefs.SetInt("GameOver", 0);

        PlayerPrefs.SetInt("GameOverSpace", 0);

        // Restart stores 1 before reloading, so the main menu is skipped: its Button is disabled
        // and the stored level starts directly.
        if (PlayerPrefs.GetInt("Restart") == 1)
        {
            GameObject.Find("Main Menu").GetComponent<Button>().enabled = false;

            // Advances to the next level, e.g. LvlSelected 3 becomes 4 and level 4 starts;
            // RestartNext is then cleared so a later restart replays instead of advancing.
            if (PlayerPrefs.GetInt("RestartNext") == 1)
            {
                PlayerPrefs.SetInt("LvlSelected", PlayerPrefs.GetInt("LvlSelected") + 1);
                StartGame(PlayerPrefs.GetInt("LvlSelected"));
                PlayerPrefs.SetInt("RestartNext", 0); //next set is false
            }
            else
            {
                if (GameStarted == false)
                {
                    // An ad is shown before a replay only while purchase is 0, the default; No
                    // sets it to 1.
                    if (PlayerPrefs.GetInt("purchase") == 0)
                    {
                        Advertisement.Show();
                    }
                    
                    StartGame(PlayerPrefs.GetInt("LvlSelected"));
                }
            }
        }
    }
    
    /// <summary>
    /// Turns the menu scene into a running level; Lvl picks the HUD mode and music, and the method
    /// ends by setting GameStarted.
    /// </summary>
    public void StartGame(int Lvl)
    {

        MobileControls.gameObject.SetActive(true);

        GetComponent<Animator>().enabled = true;

        // InvokeRepeating runs on scaled time, so diamonds (one per 2 seconds, first at once) stop
        // while paused and count only until GameOver is 1.
        InvokeRepeating("AddDiamond", 0, 2);
        GameObject.Find("Player").GetComponent<PlayerMovement>().enabled = true;

        

        // On a restart Start already passed the stored LvlSelected, so it is left as is; a fresh
        // start records the chosen level.
        if (PlayerPrefs.GetInt("Restart") == 0)
        {
            PlayerPrefs.SetInt("LvlSelected", Lvl);
        }
        
        

        GameObject.Find("Boost").transform.Find("BoostFx").gameObject.SetActive(true);

        // The name lookup needs the spawned MusicCube instance to exist in the scene at this
        // point.
        GameObject.Find("MusicCube(Clone)").GetComponent<Forwardpush>().enabled = true;

        StartCoroutine("SpectrumEnable");

        GameObject.Find("Bg_1").GetComponent<BgCubes>().scroll = true;
        GameObject.Find("ColorBG").GetComponent<BgCubes>().scroll = true;
        GameObject.Find("BgObj").GetComponent<BgCubes>().scroll = true;
        GameObject.Find("Main Camera").GetComponent<Animator>().SetTrigger("Out");
        GameObject.Find("Main Menu").GetComponent<Animator>().enabled = true;
        GameObject.Find("Main Camera").GetComponent<AudioSource>().PlayOneShot(Resources.Load("BoostSFx") as AudioClip);

        GameObject.Find("GUI Settings").transform.Find("Power Bar").gameObject.SetActive(true);

        GameObject.Find("GUI Settings").transform.Find("GetReady").gameObject.SetActive(true);

        GameObject.Find("Stuff").transform.Find("Boost Particles").gameObject.SetActive(true);


        // Levels 0 and 100 show a score that AddPoint raises ten times per second; any other level
        // shows the progress bar and activates the LvlsHolder child named by the number, e.g.
        // level 7 activates "7".
        if (PlayerPrefs.GetInt("LvlSelected") == 0 || PlayerPrefs.GetInt("LvlSelected") == 100)
        {
            GameObject.Find("GUI Settings").transform.Find("Score").gameObject.SetActive(true);
            
            InvokeRepeating("AddPoint", 0, 0.1f);
        }
        else
        {
            GameObject.Find("GUI Settings").transform.Find("ProgressBar").gameObject.SetActive(true);
            GameObject.Find("LvlsHolder").transform.Find(Lvl.ToString()).gameObject.SetActive(true);
        }


        // The Life power sets Life to 2 and shows both markers under the Power Bar, one per life.
        if (PlayerPower.Life)
        {
            PlayerPrefs.SetInt("Life", 2);
            GameObject.Find("Power Bar").transform.Find("1").gameObject.SetActive(true);
            GameObject.Find("Power Bar").transform.Find("2").gameObject.SetActive(true);
        }

        // Random.Range with ints excludes the maximum, so 0 to 4 picks one of five tracks, played
        // on loop.
        if (Lvl == 0 || Lvl == 100)
        {
            GameObject.Find("Main Camera").GetComponent<AudioSource>().loop = true;

            GameObject.Find("Main Camera").GetComponent<AudioSource>().clip = null;

            var RandomSongInfinite = Random.Range(0, 5);

            if (RandomSongInfinite == 0)
            {
                GameObject.Find("Main Camera").GetComponent<AudioSource>().clip = Resources.Load("Blue Groove Deluxe - BlueFoxMusic") as AudioClip;
            }
            else if (RandomSongInfinite == 1)
            {
                GameObject.Find("Main Camera").GetComponent<AudioSource>().clip = Resources.Load("Dub1") as AudioClip;
            }
            else if (RandomSongInfinite == 2)
            {
                GameObject.Find("Main Camera").GetComponent<AudioSource>().clip = Resources.Load("Dub2") as AudioClip;
            }
            else if (RandomSongInfinite == 3)
            {
                GameObject.Find("Main Camera").GetComponent<AudioSource>().clip = Resources.Load("Dub3") as AudioClip;
            }
            else if (RandomSongInfinite == 4)
            {
                GameObject.Find("Main Camera").GetComponent<AudioSource>().clip = Resources.Load("Dub4") as AudioClip;
            }

            GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();
        }

        // Levels map to tracks in groups of four: 1-4, 5-8, 9-12 and 13-16, played once without
        // looping. Levels of 17 and above other than 100 leave the camera's clip unchanged.
        if(Lvl >= 1 && Lvl < 5)
        {
            GameObject.Find("Main Camera").GetComponent<AudioSource>().clip = null;

            GameObject.Find("Main Camera").GetComponent<AudioSource>().loop = false;

            GameObject.Find("Main Camera").GetComponent<AudioSource>().clip = Resources.Load("Dub1") as AudioClip;
            GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();
        }
        else if (Lvl >= 5 && Lvl < 9)
        {
            GameObject.Find("Main Camera").GetComponent<AudioSource>().clip = null;

            GameObject.Find("Main Camera").GetComponent<AudioSource>().loop = false;

            GameObject.Find("Main Camera").GetComponent<AudioSource>().clip = Resources.Load("Dub2") as AudioClip;
            GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();
        }
        else if (Lvl >= 9  && Lvl < 13)
        {
            GameObject.Find("Main Camera").GetComponent<AudioSource>().clip = null;

            GameObject.Find("Main Camera").GetComponent<AudioSource>().loop = false;

            GameObject.Find("Main Camera").GetComponent<AudioSource>().clip = Resources.Load("Dub3") as AudioClip;
            GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();
        }
        else if (Lvl >= 13 && Lvl < 17)
        {
            GameObject.Find("Main Camera").GetComponent<AudioSource>().clip = null;

            GameObject.Find("Main Camera").GetComponent<AudioSource>().loop = false;

            GameObject.Find("Main Camera").GetComponent<AudioSource>().clip = Resources.Load("Dub4") as AudioClip;
            GameObject.Find("Main Camera").GetComponent<AudioSource>().Play();
        }
        
        // From here Update accepts pause and power input.
        GameStarted = true;
        
    }

    /// <summary>
    /// Adds one to the stored Score per call while the game is not over; the value is not reset
    /// here, so it builds on what PlayerPrefs already holds.
    /// </summary>
    void AddPoint()
    {
        if (PlayerPrefs.GetInt("GameOver") == 0) { 
            PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + 1);
        }
    }
    
    void AddDiamond()
    {
        if (PlayerPrefs.GetInt("GameOver") == 0) {
            PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") + 1);
        }
    }
    
    /// <summary>
    /// Restores normal time only; hiding the pause panel is left to the caller.
    /// </summary>
    public void Continue()
    {
        Time.timeScale = 1;
    }

    // Update is called once per frame
    void Update()
    {

        // Pause toggles on a timeScale of exactly 0, so pausing during slow motion (0.4) pauses,
        // and resuming always returns to 1.
        if(CFInput.GetButtonDown("Pause") && PlayerPrefs.GetInt("GameOver") == 0 && GameStarted == true)
        {
            if(Time.timeScale == 0)
            {
                Continue();
                GameObject.Find("GUI Settings").transform.Find("Pause").gameObject.SetActive(false);
            }
            else
            {
                Time.timeScale = 0;
                GameObject.Find("GUI Settings").transform.Find("Pause").gameObject.SetActive(true);
            }
        }

        // While GameOver is 1 this runs every frame: the HUD bars are destroyed once they exist,
        // and a RestartSpace coroutine is started each frame, the first of which sets
        // GameOverSpace after half a second.
        if (PlayerPrefs.GetInt("GameOver") == 1)
        {
            if(GameObject.Find("ProgressBar") != null)
            {
                Destroy(GameObject.Find("ProgressBar").gameObject);
            }
            if (GameObject.Find("Power Bar") != null)
            {
                Destroy(GameObject.Find("Power Bar").gameObject);
            }
            
            
            MobileControls.gameObject.SetActive(false);
            StartCoroutine("RestartSpace");
        }

        // Pitch and volume both fall by 1 per scaled second after game over, so from 1 the music
        // fades out in about one second.
        if (GameObject.Find("Main Camera").GetComponent<AudioSource>().pitch > 0 && PlayerPrefs.GetInt("GameOver") == 1)
        {
            GameObject.Find("Main Camera").GetComponent<AudioSource>().pitch -= Time.deltaTime;
        }
        if (GameObject.Find("Main Camera").GetComponent<AudioSource>().volume > 0 && PlayerPrefs.GetInt("GameOver") == 1)
        {
            GameObject.Find("Main Camera").GetComponent<AudioSource>().volume -= Time.deltaTime;
        }

        // A shot costs 0.32 of the bar and needs more than 0.2, e.g. 0.5 fires once and leaves
        // 0.18, which blocks further shots until the bar is refilled.
        if (PlayerPower.Fire && GameStarted && PlayerPrefs.GetInt("GameOver") == 0 && CFInput.GetButtonDown("Special") && shoot == true && GameObject.Find("Power Bar").GetComponent<Image>().fillAmount > 0.2f)
        {
            Shoot();
            
        }
        // Needs a nearly full bar; spawns five EyeClone objects at the player and empties the bar
        // in one press.
        if (PlayerPower.Eye && GameStarted && PlayerPrefs.GetInt("GameOver") == 0 && CFInput.GetButtonDown("Special") && GameObject.Find("Power Bar").GetComponent<Image>().fillAmount > 0.95f)
        {

            Instantiate(Resources.Load("EyeClone") as GameObject, GameObject.Find("Player").transform.position, transform.rotation);
            Instantiate(Resources.Load("EyeClone") as GameObject, GameObject.Find("Player").transform.position, transform.rotation);
            Instantiate(Resources.Load("EyeClone") as GameObject, GameObject.Find("Player").transform.position, transform.rotation);
            Instantiate(Resources.Load("EyeClone") as GameObject, GameObject.Find("Player").transform.position, transform.rotation);
            Instantiate(Resources.Load("EyeClone") as GameObject, GameObject.Find("Player").transform.position, transform.rotation);

            GameObject.Find("Power Bar").GetComponent<Image>().fillAmount = 0;
            
            
        }

        // While Special is held, time runs at 0.4 and the bar drains 1.25 per scaled second. That
        // is 0.5 per real second, so a full bar lasts about 2 real seconds. A pause keeps time at 0.
        if (PlayerPower.SlowMo && yieldSlowMo && GameStarted && PlayerPrefs.GetInt("GameOver") == 0 && Time.timeScale != 0 && GameObject.Find("Power Bar").GetComponent<Image>().fillAmount > 0)
        {
            if (CFInput.GetButton("Special"))
            {
                Time.timeScale = 0.4f;
                GameObject.Find("Power Bar").GetComponent<Image>().fillAmount -= Time.deltaTime * 1.25f;
                
            }
            else
            {
                // Releasing Special returns time to normal only while GravitySwitch is 0;
                // otherwise the current scale is left alone.
                if (PlayerPrefs.GetInt("GravitySwitch") == 0)
                {
                    Time.timeScale = 1;
                }
            }
        }
        // When the bar drops below 0.1 slow motion locks: the bar is recolored, time resets to 1
        // and SlowMoYield lifts the lock after 3 scaled seconds. The else-if chain below means the
        // Eye, Beam, Skull and Ufo branches run only when SlowMo is off.
        if (PlayerPower.SlowMo)
        {
            if (GameStarted && PlayerPrefs.GetInt("GameOver") == 0 && Time.timeScale != 0)
            {

                if (GameObject.Find("Power Bar").GetComponent<Image>().fillAmount < 0.1f && yieldSlowMo)
                {

                    GameObject.Find("Power Bar").GetComponent<Image>().color = new Color(255f, 0f, 0.47f);
                    yieldSlowMo = false;
                    Time.timeScale = 1;
                    StartCoroutine("SlowMoYield");
                    
                }
            }
        }
        else
        if (PlayerPower.Eye)
        {
            if (GameStarted && PlayerPrefs.GetInt("GameOver") == 0)
            {

                // The Eye bar stays in the locked color below 0.99 and switches to the ready color
                // at 0.99 or more.
                if (GameObject.Find("Power Bar").GetComponent<Image>().fillAmount < 0.99f)
                {

                    GameObject.Find("Power Bar").GetComponent<Image>().color = new Color(255f, 0f, 0.47f);
                    

                }
                else
                {
                    GameObject.Find("Power Bar").GetComponent<Image>().color = new Color(0, 255f, 0.41f);

                }
            }
        }
        else
        if(PlayerPower.Beam)
        {
            if (GameStarted && PlayerPrefs.GetInt("GameOver") == 0)
            {
                // The beam object stays active during play; holding Special while not locked
                // enables its sound, bolt, particles, collider and target, and drains 0.02 per
                // frame, e.g. 1.2 per second at 60 fps.
                BeamPower.gameObject.SetActive(true);
                if (CFInput.GetButton("Special") && refillBeam == true)
                {
                    BeamPower.GetComponent<AudioSource>().enabled = true;
                    BeamPower.GetComponent<LightningBolt>().enabled = true;
                    
                    BeamPower.GetComponent<ParticleRenderer>().enabled = true;
                    BeamPower.GetComponent<BoxCollider>().enabled = true;
                    BeamPower.transform.Find("Target").gameObject.SetActive(true);
                    GameObject.Find("BeamFx").GetComponent<ParticleSystem>().enableEmission = true;
                    GameObject.Find("Power Bar").GetComponent<Image>().fillAmount = GameObject.Find("Power Bar").GetComponent<Image>().fillAmount - 0.02f;
                }
                else
                {
                    // Releasing Special, or being locked out, turns off the beam's effects and
                    // collider while leaving the object active.
                    BeamPower.GetComponent<AudioSource>().enabled = false;
                    BeamPower.GetComponent<LightningBolt>().enabled = false;
                    
                    BeamPower.GetComponent<ParticleRenderer>().enabled = false;
                    BeamPower.GetComponent<BoxCollider>().enabled = false;
                    BeamPower.transform.Find("Target").gameObject.SetActive(false);
                    GameObject.Find("BeamFx").GetComponent<ParticleSystem>().enableEmission = false;
                }

                if (refillBeam == true)
                {
                    GameObject.Find("Power Bar").GetComponent<Image>().color = new Color(0, 1f, 0.41f);
                }
                else
                {
                    GameObject.Find("Power Bar").GetComponent<Image>().color = new Color(1f, 0f, 0.47f);
                }

                // Dropping below 0.25 starts the 3-second lockout in FillBeam; the green color
                // returns on the first frame after refillBeam is set again.
                if (GameObject.Find("Power Bar").GetComponent<Image>().fillAmount < 0.25f && refillBeam == true)
                {
                    refillBeam = false;
                    GameObject.Find("Power Bar").GetComponent<Image>().color = new Color(1f, 0f, 0.47f);

                    StartCoroutine("FillBeam");
                }
            }
            else
            {
                BeamPower.gameObject.SetActive(false);
            }
        }
        else
        if(PlayerPower.Skull)
        {
            if (GameStarted && PlayerPrefs.GetInt("GameOver") == 0)
            {
                // Holding Special fades the shield sprite's alpha toward 1, moving a fraction
                // deltaTime*10 of the gap each frame, and stores Shield 1 for other scripts to
                // read; the drain and lockout match the Beam power.
                if (CFInput.GetButton("Special") && refillBeam == true)
                {
                    GameObject.Find("Player").transform.Find("Shield").gameObject.SetActive(true);
                    Color cc = GameObject.Find("Player").transform.Find("Shield").GetComponent<SpriteRenderer>().color;
                    GameObject.Find("Player").transform.Find("Shield").GetComponent<SpriteRenderer>().color = Color.Lerp(cc, new Color(cc.r, cc.g, cc.b, 1), Time.deltaTime * 10);
                    GameObject.Find("Power Bar").GetComponent<Image>().fillAmount = GameObject.Find("Power Bar").GetComponent<Image>().fillAmount - 0.02f;
                    PlayerPrefs.SetInt("Shield", 1);
                }
                else
                {

                    // Shield is stored as 0 on every frame Special is not held, while the sprite
                    // fades back toward alpha 0.
                    PlayerPrefs.SetInt("Shield", 0);

                    Color cc = GameObject.Find("Player").transform.Find("Shield").GetComponent<SpriteRenderer>().color;
                    GameObject.Find("Player").transform.Find("Shield").GetComponent<SpriteRenderer>().color = Color.Lerp(cc, new Color(cc.r, cc.g, cc.b, 0), Time.deltaTime * 10);

                    
                }

                if (refillBeam == true)
                {
                    GameObject.Find("Power Bar").GetComponent<Image>().color = new Color(0, 1f, 0.41f);
                }
                else
                {
                    GameObject.Find("Power Bar").GetComponent<Image>().color = new Color(1f, 0f, 0.47f);
                }

                if (GameObject.Find("Power Bar").GetComponent<Image>().fillAmount < 0.25f && refillBeam == true)
                {
                    refillBeam = false;
                    GameObject.Find("Power Bar").GetComponent<Image>().color = new Color(1f, 0f, 0.47f);
                    StartCoroutine("FillBeam");
                   
                }
            }
            else
            {
                // Outside play this hides BeamPower; the shield object is not touched here.
                BeamPower.gameObject.SetActive(false);
            }
        }
        else
        if (PlayerPower.Ufo && CFInput.GetButton("Special") && GameStarted && PlayerPrefs.GetInt("GameOver") == 0 && GameObject.Find("Power Bar"))
        {
            // One-time use: the bar is emptied, the Ufo object activated and the bar destroyed,
            // after which Find("Power Bar") returns null and this branch can no longer be entered.
            GameObject.Find("Power Bar").GetComponent<Image>().fillAmount = 0;
                Ufo.gameObject.SetActive(true);
            Destroy(GameObject.Find("Power Bar"));
        }

       

        // Moves the player back after a Shoot knockback: left of x -1.1 it lerps toward x + 0.3 by
        // deltaTime*2.4, e.g. at 60 fps t is 0.04, so it gains 0.012 per frame.
        if (GameObject.Find("Player") != null) { 
            if (GameObject.Find("Player").transform.position.x < -1.1f)
            {
                GameObject.Find("Player").transform.position = Vector3.Lerp(GameObject.Find("Player").transform.position, new Vector3(GameObject.Find("Player").transform.position.x + 0.3f, GameObject.Find("Player").transform.position.y, GameObject.Find("Player").transform.position.z), Time.deltaTime * 2.4f);
            }
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a pause or slow motion lengthens the 3-second lockout in
    /// real time.
    /// </summary>
    IEnumerator FillBeam()
    {
        yield return new WaitForSeconds(3);
        refillBeam = true;
    }

    /// <summary>
    /// The bar may have been destroyed by the game-over handling during the wait, so it is checked
    /// before recoloring.
    /// </summary>
    IEnumerator SlowMoYield()
    {
        yield return new WaitForSeconds(3);
        if (GameObject.Find("Power Bar") != null)
        {
            GameObject.Find("Power Bar").GetComponent<Image>().color = new Color(0, 1f, 0.41f);
        }
        yieldSlowMo = true;
    }

    /// <summary>
    /// Spends 0.32 of the bar, fires a Shot prefab rotated 90 degrees on x with force 400 along
    /// this object's right axis, plays two sounds and knocks the player back 0.3 on x.
    /// </summary>
    public void Shoot()
    {
        GameObject.Find("Power Bar").GetComponent<Image>().fillAmount = GameObject.Find("Power Bar").GetComponent<Image>().fillAmount - 0.32f;
        GameObject Shot = Instantiate(Resources.Load("Shot") as GameObject, GameObject.Find("Player").transform.position, Quaternion.Euler(new Vector3(90, 0, 0)));
        Rigidbody rb = Shot.GetComponent<Rigidbody>();
        rb.AddForce(transform.right * 400);
        GameObject.Find("Main Camera").GetComponent<AudioSource>().PlayOneShot(Resources.Load("ShotSfx") as AudioClip, 0.8f);
        GameObject.Find("Main Camera").GetComponent<AudioSource>().PlayOneShot(Resources.Load("Swoosh") as AudioClip);
        StartCoroutine("EnableShoot");
        GameObject.Find("Player").transform.position = new Vector3(GameObject.Find("Player").transform.position.x -0.3f, GameObject.Find("Player").transform.position.y, GameObject.Find("Player").transform.position.z);
        // Blocks the next shot until EnableShoot runs 0.1 seconds later.
        shoot = false;
    }

    IEnumerator EnableShoot()
    {
        yield return new WaitForSeconds(0.1f);
        shoot = true;
    }

    public IEnumerator RestartSpace()
    {
        yield return new WaitForSeconds(0.5f);
        // Set half a second after game over, so a restart key press is only accepted after that
        // short delay.
        PlayerPrefs.SetInt("GameOverSpace", 1);
    }

    public void ShowTutorial()
    {
        // Unlike Awake, this shows the tutorial regardless of the stored Tutorial flag and
        // advances it one step.
        GameObject.Find("Main Menu").transform.Find("Tutorial").transform.gameObject.SetActive(true);
        GameObject.Find("Player").GetComponent<Animator>().enabled = true;
        GameObject.Find("Main Menu").transform.Find("Tutorial").GetComponent<Tutorial>().Next();
    }
    //sfx
    public void Sfx()
    {
        // Sounds 0 means sound on: a call while 0 mutes the listener and stores 1, a call while 1
        // restores volume and stores 0.
        if (PlayerPrefs.GetInt("Sounds") == 0)
        {
            SfxOFF();
        }
        else
        {
            SfxON();
        }
    }
 
    void SfxON()
    {
        PlayerPrefs.SetInt("Sounds", 0);
        AudioListener.volume = 1;
    }
 
    void SfxOFF()
    {
        PlayerPrefs.SetInt("Sounds", 1);
        AudioListener.volume = 0;
    }
    //graphics

    public void Graphics()
    {
        // Graphics 0 means the CubesFx effect is shown; each call flips to the other effect and
        // stores the opposite value.
        if(PlayerPrefs.GetInt("Graphics") == 0)
        {
            GraphicsLow();
        }
        else
        {
            GraphicsHigh();
        }
    }

    void GraphicsLow()
    {
        PlayerPrefs.SetInt("Graphics", 1);
        CubesFx.gameObject.SetActive(false);
        Cubes2DFx.gameObject.SetActive(true);
    }

    void GraphicsHigh()
    {
        PlayerPrefs.SetInt("Graphics", 0);
        CubesFx.gameObject.SetActive(true);
        Cubes2DFx.gameObject.SetActive(false);
    }

    IEnumerator SpectrumEnable()
    {
        // Spectrum starts one second after StartGame.
        yield return new WaitForSeconds(1);
        GameObject.Find("Spectrum").GetComponent<Spectrum>().enabled = true;
        yield return new WaitForSeconds(4);
    }

    public void Home()
    {
        // Reloads the scene with Restart cleared, so Start shows the main menu instead of
        // replaying a level.
        Application.LoadLevel(Application.loadedLevel);
        Time.timeScale = 1;
        PlayerPrefs.SetInt("Restart", 0);
    }

    public void No()
    {
        // Stores purchase 1, which suppresses the ads shown in Start and in Restart.
        PlayerPrefs.SetInt("purchase", 1);
    }

    public void Restart()
    {
        // Time is stopped before the reload; Awake in the reloaded scene sets it back to 1.
        Time.timeScale = 0;
        if (PlayerPrefs.GetInt("purchase") == 0)
        {
            Advertisement.Show();
        }
        if (PlayerPrefs.GetInt("purchase") == 1)
        {
            Debug.Log("It Worked");
        }
        Time.timeScale = 0;
        // Tells the reloaded scene's Start to replay LvlSelected directly, skipping the main menu.
        PlayerPrefs.SetInt("Restart", 1);
        Application.LoadLevel(Application.loadedLevel);
    }
}
