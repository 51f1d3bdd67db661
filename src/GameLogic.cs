/*
 * Runs the match state: registers the scene's Player1 and Player2 by playerNumber and holds the
 * game paused until either player presses jump. Each frame it counts down the per-player respawn
 * and invincibility timers and calls back into Player when they expire. It also tells aiming
 * enemies who carries the TNT, and it ends the game either by blowing everything up or, when the
 * TNT leaves the screen, by reloading the scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameLogic : MonoBehaviour
{
    public Dictionary<string, Player> players;
    public Dictionary<string, float> cooldownRespawns;
    public Dictionary<string, float> cooldownInvicible;
    public bool isGameOver;
    public float initCoolDownRespawn;
    public float initCoolDownInvicible;

    public GameObject panelGameOver;

    private bool isBeginning;
    // Start is called before the first frame update
    void Start()
    {
        // With timeScale at 0, deltaTime-driven movement stays frozen until the first jump press
        // in Update sets it back to 1.
        Time.timeScale = 0;
        isGameOver = false;
        isBeginning = true;
        players = new Dictionary<string, Player>();
        cooldownRespawns = new Dictionary<string, float>();
        cooldownInvicible = new Dictionary<string, float>();

        for (int i = 0; i < 2; i++)
        {
            if ((GameObject.Find("Player" + (i + 1))) != null) {
                var player = GameObject.Find("Player" + (i + 1)).GetComponent<Player>();
                // Keys come from each Player's playerNumber, so two players with the same value
                // would make Add throw.
                players.Add(player.playerNumber, player);

                cooldownRespawns.Add(player.playerNumber, initCoolDownRespawn);
                cooldownInvicible.Add(player.playerNumber, initCoolDownInvicible);
            }
            
        }

    }

    internal void EverythingExplode()
    {
        StartCoroutine("EverythingExplodeCorout");
    }

    public IEnumerator EverythingExplodeCorout()
    {
        GameObject.Find("Tnt").GetComponent<Tnt>().ResolveExplode();
        foreach(Player p in players.Values)
        {
            p.ReallyDead();
        }
        // The game-over panel appears two seconds after the explosion and the final deaths start.
        yield return new WaitForSeconds(2);
        isGameOver = true;
        panelGameOver.SetActive(true);
    }

    internal Vector3 TheOneWithTnt()
    {
        bool has = false;
        var iterator = players.GetEnumerator();
        // The loop stops at the first carrier and leaves the enumerator on it. With no carrier, a
        // random registered player is returned instead, and it may differ on every call; this path
        // needs at least one player registered.
        while (!has && iterator.MoveNext())
        {
            has = iterator.Current.Value.hasTnT;
        }
        if (!has)
        {
            var list = players.Values.ToList();
            return list[Random.Range(0, players.Count)].transform.position;
        }
        return iterator.Current.Value.transform.position;
    }

    internal void PlayerOutScreen(Player player)
    {
        player.Dead();
    }

    public void TnTOutOfScreen()
    {
        // LoadScene takes effect after this frame, so the flag and panel set below hold only until
        // the reload.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        isGameOver = true;
        panelGameOver.SetActive(true);
    }

    void Update()
    {
        foreach(Player p in players.Values)
        {
            if (p.isRespawning)
            {

                cooldownRespawns[p.playerNumber] -= Time.deltaTime;
                if (cooldownRespawns[p.playerNumber] <= 0)
                {
                    p.ResolveRespawn();
                    // The timer is refilled on expiry, so the next death starts from the full
                    // respawn time.
                    cooldownRespawns[p.playerNumber] = initCoolDownRespawn;
                }
            }

            if (p.isInvicible)
            {
                cooldownInvicible[p.playerNumber] -= Time.deltaTime;
                if (cooldownInvicible[p.playerNumber] <= 0)
                {
                    p.ResolveInvicible();
                    cooldownInvicible[p.playerNumber] = initCoolDownInvicible;
                }
            }
        }

        if (isBeginning)
        {
            if (Input.GetButtonDown("Jump1") || Input.GetButtonDown("Jump2"))
            {
                
                Time.timeScale = 1;
                panelGameOver.SetActive(false);
                GameObject.Find("Time").GetComponent<TimeRemaining>().IsOn();
                isBeginning = false;
            }
            
        }
    }
}
