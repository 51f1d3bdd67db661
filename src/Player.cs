using UnityEngine;

/// <summary>
/// Per-player state: TNT carrying and fuse countdown, death, respawn and invincibility. The timers
/// are run by GameLogic.
/// </summary>
public class Player : MonoBehaviour
{
    private PlayerController pc;
    public bool hasTnT;
    public Transform tnt;
    public bool isRespawning;

    private GameLogic gl;
    public string playerNumber;
    internal bool isInvicible;
    private Animator myAnim;
    public AudioClip jump, death, yeah;
    private AudioSource myAudio;

    private TextMesh compteur;

    private float tempCooldown;
    public float cooldownTnT;
    private float coolDownBugRespawn;
    // Start is called before the first frame update
    void Start()
    {
        tempCooldown = cooldownTnT;
        compteur = transform.Find("Compteur").GetComponent<TextMesh>();
        myAnim = GetComponent<Animator>();
        isInvicible = false;
        gl = GameObject.Find("GameLogic").GetComponent<GameLogic>();
        pc = GetComponent<PlayerController>();
        pc.SetPlayerNumber(playerNumber);
        hasTnT = false;
        myAudio = GetComponent<AudioSource>();
    }

    public void FinishAnimDead()
    {
        // Animation event: parks the body far off-screen until ResolveRespawn moves it back.
        transform.position = new Vector3(-100, 0, 0);
    }

    internal void Dead()
    {
        // Invincible players ignore every death source, including the TNT fuse.
        if (!isInvicible)
        {
            if (hasTnT)
            {
                // Throws the TNT before dying so it is not lost with the carrier.
                ResolveThrow();
            }
            myAudio.clip = death;
            myAudio.Play();
            myAnim.SetTrigger("Dead");
            pc.enabled = false;
            isRespawning = true;
            compteur.text = string.Empty;
            hasTnT = false;
        }
    }

    internal void OutOfScreen()
    {
        gl.PlayerOutScreen(this);
    }

    internal void ResolveRespawn()
    {
        pc.enabled = true;
        isRespawning = false;
        isInvicible = true;
        pc.Flash();
        compteur.text = string.Empty;
        myAnim.SetTrigger("Respawn");
        // Respawns at 40% across and 60% up the current view, in world space with z 0.
        Vector3 spawnPos = Camera.main.ViewportToWorldPoint(new Vector3(0.4f, 0.6f, 0));
        transform.position = new Vector3(spawnPos.x, spawnPos.y, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // A player dead for good (ReallyDead) has no control either, so it neither moves nor
        // respawns.
        if (!isRespawning && pc.enabled)
        {
            pc.ResolveMovement();
            // If a live player stays unseen for 2 s they are respawned into view, which also makes
            // them invincible again.
            if (!GetComponent<Renderer>().isVisible)
            {
                coolDownBugRespawn += Time.deltaTime;
                if (coolDownBugRespawn >= 2)
                {
                    coolDownBugRespawn = 0;
                    ResolveRespawn();
                }
            } else
            {
                coolDownBugRespawn = 0;
            }
        }
        if (pc.isThrowing)
        {
            ResolveThrow();
        }

        // The fuse runs only while carrying; it resets on a throw or when it kills the carrier.
        if (hasTnT)
        {
            tempCooldown -= Time.deltaTime;
            if (tempCooldown <= 0)
            {
                Dead();
                tempCooldown = cooldownTnT;
            } else
            {
                RotateTnT(pc.lookAtRight);
            }
            // Truncates toward zero, so 0.9 s left shows "0"; a carrier the fuse has just killed
            // shows nothing.
            compteur.text = hasTnT ? ((int) tempCooldown).ToString() : string.Empty;
        }
    }

    /// <summary>
    /// Final death at game over: unlike Dead it ignores invincibility and clears isRespawning so
    /// respawn timers won't bring the player back; the fuse stops, so it can't kill them again.
    /// </summary>
    internal void ReallyDead()
    {
        myAnim.SetTrigger("Dead");
        pc.enabled = false;
        isRespawning = false;
        hasTnT = false;
        compteur.text = string.Empty;
    }

    public void RotateTnT(bool lookAtRight)
    {
        
        int direction = lookAtRight ? 1 : -1;
        tnt.localPosition = new Vector3(direction * 0.097f, 0.265f, 0);
        // Raw quaternion components; Unity normalizes them on assignment.
        tnt.rotation = new Quaternion(0, 0, 1, direction * 1.7f);
    }

    private void ResolveThrow()
    {
        // A throw pressed without the TNT is dropped, so it doesn't throw the next one picked up.
        pc.ResolveThrow();
        if (hasTnT)
        {
            myAudio.clip = yeah;
            myAudio.Play();
            tempCooldown = cooldownTnT;
            hasTnT = false;
            compteur.text = string.Empty;
            tnt.GetComponent<Tnt>().ManageThrown(pc.lookAtRight ? 1 : -1);
        }
    }

    internal void PlayJump()
    {
        myAudio.clip = jump;
        myAudio.Play();
    }

    /// <summary>
    /// Sets ownership before ResolveTaken so the TNT turns into a trigger while held.
    /// </summary>
    internal void IsTakingTnt(Transform tnt)
    {
        hasTnT = true;
        this.tnt = tnt;
        tnt.GetComponent<Tnt>().ResolveTaken();
    }

    internal void ResolveInvicible()
    {
        pc.Flash();
        isInvicible = false;
    }
}
