/*
 * Drives the game level frame by frame and checks each game job against the values it should
 * produce. Every test gets a freshly built level from the constructor, then mixes stepped frames,
 * pressed buttons and hand-delivered collision messages before asserting on positions, animator
 * triggers, played clips and UI text. Frame counts convert to game time at 0.02 s each, so 50
 * frames is one second. Most tests press Jump1 first, because the level starts frozen until a jump
 * is pressed.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job of the game, then the rules they rest on. Each loads the level through example/'s
/// builder and plays it in frames of 0.02 s; send stands for the engine's physics and animation events.
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this loads a new level every time and zeroes
    /// player one's horizontal axis, then steps one frame so each test starts from the same settled
    /// scene.
    /// </summary>
    public JobTests()
    {
        SceneManager.Register(Level.Name, Level.Build);
        SceneManager.LoadScene(Level.Name);
        Input.SetAxis("Horizontal1", 0);
        Run(1);
    }

    private static void Run(int frames)
    {
        // A count of zero or less steps nothing.
        for (; frames > 0; frames--)
        {
            Engine.Step(0.02f);
        }
    }

    private static void Press(string button)
    {
        // The press is followed by one frame so the game reads it before the caller checks
        // anything.
        Input.Press(button);
        Run(1);
    }

    private static GameObject Find(string path)
    {
        // Only the first slash splits: "Player1/LeftBound" finds the root "Player1" by name and
        // leaves "LeftBound" for a child lookup under it. A name without a slash returns the root
        // itself.
        string[] names = path.Split('/', 2);
        Transform found = GameObject.Find(names[0]).transform;
        return (names.Length > 1 ? found.Find(names[1]) : found).gameObject;
    }

    private static T Get<T>(string path) => Find(path).GetComponent<T>();
    private static Vector3 At(string path) => Find(path).transform.position;
    /// <summary>
    /// lastTrigger is the most recent animator trigger, so tests read the state a character last
    /// entered, such as "Dead" or "Respawn".
    /// </summary>
    private static string Trigger(string path) => Get<Animator>(path).lastTrigger;
    /// <summary>
    /// Compared before and after an event, this count shows whether a death sound played again.
    /// </summary>
    private static int Sounds(string path) => Get<AudioSource>(path).played.Count;
    private static GameObject Panel => Get<GameLogic>("GameLogic").panelGameOver;
    private static void Send(string path, string message, string other) => Find(path).SendMessage(message, Get<Collider2D>(other));
    /// <summary>
    /// Delivers a collision from the given player to the Tnt; this is how every test picks up the
    /// explosive.
    /// </summary>
    private static void Take(string player) => Find("Tnt").SendMessage("OnCollisionEnter2D", new Collision2D(Find(player)));

    [Fact]
    public void StartGateFreezesTheLevelUntilAJumpIsPressed()
    {
        // One second without a jump keeps time stopped, the panel up and the timer blank; a jump
        // from player two then releases the level.
        Run(50);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Panel.activeSelf);
        Assert.Null(Get<Text>("Time").text);
        Press("Jump2");
        Run(60);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Panel.activeSelf);
        // After 60 frames, or 1.2 s, of play the timer shows this value.
        Assert.Equal("00:28", Get<Text>("Time").text);
    }

    [Fact]
    public void WalkingMovesAStepAFrameFacingTheWayUnlessThatSideIsBlocked()
    {
        Input.SetAxis("Horizontal1", -1);
        Run(10);
        // Ten frames at axis -1 move the player from -3 to -4, so a step is 0.1 a frame; facing
        // left flips the sprite.
        Assert.Equal(-4, At("Player1").x, 3);
        Assert.True(Get<SpriteRenderer>("Player1").flipX);
        Assert.Equal(true, Get<Animator>("Player1").values["isRunning"]);
        // With the left side blocked, ten more frames leave the player at -4, but one frame to the
        // right still moves it to -3.9.
        Send("Player1/LeftBound", "OnTriggerEnter2D", "Player2");
        Run(10);
        Assert.Equal(-4, At("Player1").x, 3);
        Input.SetAxis("Horizontal1", 1);
        Run(1);
        Assert.Equal(-3.9f, At("Player1").x, 3);
        Assert.False(Get<SpriteRenderer>("Player1").flipX);
    }

    [Fact]
    public void JumpPushesUpOnlyFromTheGroundButAlwaysPlaysTheClip()
    {
        Send("Player1/Bottom", "OnTriggerEnter2D", "Ground");
        Press("Jump1");
        Assert.Equal(300, Get<Rigidbody2D>("Player1").force.y);
        // A jump pressed in the air adds no force, so the total stays 300.
        Send("Player1/Bottom", "OnTriggerExit2D", "Ground");
        Press("Jump1");
        Assert.Equal(300, Get<Rigidbody2D>("Player1").force.y);
        Send("Player1/Bottom", "OnTriggerEnter2D", "Ground");
        // Player two entering and leaving under the feet while the ground is still touched keeps
        // the player grounded, so the third jump brings the total force to 600.
        Send("Player1/Bottom", "OnTriggerEnter2D", "Player2");
        Send("Player1/Bottom", "OnTriggerExit2D", "Player2");
        Press("Jump1");
        Assert.Equal(600, Get<Rigidbody2D>("Player1").force.y);
        // The clip plays on every press, including the one in the air.
        Assert.Equal(new[] { "jump", "jump", "jump" }, Get<AudioSource>("Player1").played.Select(c => c.name));
    }

    [Fact]
    public void RollSlidesTheFacingWayUntilTheCooldownOrEndRollingAndNotIntoABlockedSide()
    {
        Press("Jump1");
        Press("Roll1");
        Assert.Equal("Roll", Trigger("Player1"));
        Run(10);
        // By ten frames after the press the roll has carried the player from -3 to -1.5, the
        // facing way.
        Assert.Equal(-1.5f, At("Player1").x, 3);
        Run(20);
        float stopped = At("Player1").x;
        // Once the roll has ended the position holds for five more frames.
        Run(5);
        Assert.Equal(stopped, At("Player1").x);
        Press("Roll1");
        // EndRolling cuts a new roll short before it moves the player.
        Find("Player1").SendMessage("EndRolling");
        Run(5);
        Assert.Equal(stopped, At("Player1").x);
        // With the right side blocked by ground, a roll into it does not move the player.
        Send("Player1/RightBound", "OnTriggerEnter2D", "Ground");
        Press("Roll1");
        Run(5);
        Assert.Equal(stopped, At("Player1").x);
    }

    [Fact]
    public void PickingUpTheTntPutsItInTheHandAsATriggerAndStartsTheFuse()
    {
        Press("Jump1");
        // Throwing with empty hands comes first and changes nothing that stops the pickup.
        Press("Throw1");
        Run(1);
        Take("Player1");
        Transform tnt = Find("Tnt").transform;
        Assert.Same(Find("Player1").transform, tnt.parent);
        // Held, the Tnt sits at local x 0.097 in the carrier's hand and turns its collider into a
        // trigger.
        Assert.Equal(0.097f, tnt.localPosition.x, 3);
        Assert.True(Get<BoxCollider2D>("Tnt").isTrigger);
        Run(60);
        // 1.2 s into the fuse the carrier's counter reads "3".
        Assert.Equal("3", Get<TextMesh>("Player1/Compteur").text);
        // A second player touching a carried Tnt does not take it.
        Take("Player2");
        Assert.Same(Find("Player1").transform, tnt.parent);
    }

    [Fact]
    public void ThrowingPushesTheTntTheFacingWayAndItCannotBeRetakenForHalfASecond()
    {
        Press("Jump1");
        Take("Player1");
        Input.SetAxis("Horizontal1", -1);
        // One frame at axis -1 turns the player to face left before the throw.
        Run(1);
        Input.SetAxis("Horizontal1", 0);
        Press("Throw1");
        Run(1);
        Assert.Null(Find("Tnt").transform.parent);
        // The throw pushes the Tnt at 200 along the facing way, makes its collider solid again and
        // plays "yeah".
        Assert.Equal(-200, Get<Rigidbody2D>("Tnt").force.x);
        Assert.False(Get<BoxCollider2D>("Tnt").isTrigger);
        Assert.Equal("yeah", Get<AudioSource>("Player1").played.Last().name);
        Run(20);
        // 22 frames, or 0.44 s, after the press the Tnt still cannot be taken; by 27 frames, or
        // 0.54 s, it can, which puts the half second between them.
        Take("Player2");
        Assert.Null(Find("Tnt").transform.parent);
        Run(5);
        Take("Player2");
        Assert.Same(Find("Player2").transform, Find("Tnt").transform.parent);
    }

    [Fact]
    public void WhenTheFuseRunsOutTheCarrierThrowsTheTntAndDies()
    {
        Press("Jump1");
        Take("Player1");
        // At 4.8 s the carrier still holds the Tnt; by 5.1 s it has been thrown and the carrier is
        // dead.
        Run(240);
        Assert.NotNull(Find("Tnt").transform.parent);
        Run(15);
        Assert.Null(Find("Tnt").transform.parent);
        Assert.Equal("Dead", Trigger("Player1"));
    }

    [Fact]
    public void ADeadPlayerLosesControlThenRespawnsInViewInvincibleForAWhile()
    {
        Press("Jump1");
        Send("LeftBorder", "OnTriggerEnter2D", "Player1");
        Assert.Equal("Dead", Trigger("Player1"));
        Assert.Equal("death", Get<AudioSource>("Player1").played.Last().name);
        Input.SetAxis("Horizontal1", 1);
        // A dead player ignores input: ten frames of axis 1 leave it at -3.
        Run(10);
        Assert.Equal(-3, At("Player1").x);
        Input.SetAxis("Horizontal1", 0);
        // When the death animation finishes the player is parked at x -100, out of play.
        Find("Player1").SendMessage("FinishAnimDead");
        Assert.Equal(-100, At("Player1").x);
        // Two seconds later the player respawns at (-1.78, 1), and further kills are ignored while
        // the respawn lasts.
        Run(100);
        Assert.Equal("Respawn", Trigger("Player1"));
        Assert.Equal(-1.78f, At("Player1").x, 2);
        Assert.Equal(1, At("Player1").y, 2);
        Send("LeftBorder", "OnTriggerEnter2D", "Player1");
        Assert.Equal("Respawn", Trigger("Player1"));
        // After 105 more frames, or 2.1 s, the player shows "Flash" and can be killed again.
        Run(105);
        Assert.Equal("Flash", Trigger("Player1"));
        Send("LeftBorder", "OnTriggerEnter2D", "Player1");
        Assert.Equal("Dead", Trigger("Player1"));
    }

    [Fact]
    public void TheTntOffScreenReloadsTheLevelAndAPlayerUnseenForTwoSecondsRespawns()
    {
        Press("Jump1");
        GameObject tnt = Find("Tnt");
        Send("RightBorder", "OnTriggerEnter2D", "Tnt");
        // The Tnt crossing the right border reloads the level, so a new Tnt object exists and the
        // start gate is back.
        Assert.NotSame(tnt, Find("Tnt"));
        Run(1);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Panel.activeSelf);
        Press("Jump1");
        Find("Player2").transform.position = new Vector3(-20, -3, 0);
        // Player two is placed out of view: at 95 frames, or 1.9 s, it has not moved; by 105
        // frames, or 2.1 s, it has respawned where it can be seen.
        Run(95);
        Assert.Equal(-20, At("Player2").x);
        Run(10);
        Assert.Equal("Respawn", Trigger("Player2"));
        Assert.True(Get<Renderer>("Player2").isVisible);
    }

    [Fact]
    public void AtTimeUpTheTntExplodesOnceBothPlayersDieForGoodAndThePanelShows()
    {
        // A one-second clock runs out within the 52 frames, or 1.04 s, that follow.
        Get<TimeRemaining>("Time").timeSec = 1;
        Press("Jump1");
        Take("Player1");
        Run(52);
        Assert.Equal("BoumTnT", Trigger("Tnt"));
        Assert.True(Get<Animator>("Tnt").enabled);
        Assert.Equal("Dead", Trigger("Player1"));
        Assert.Equal("Dead", Trigger("Player2"));
        // Players killed at time up are not respawning, and the panel is still hidden.
        Assert.False(Get<Player>("Player1").isRespawning);
        Assert.False(Panel.activeSelf);
        Find("Player1").SendMessage("FinishAnimDead");
        Input.SetAxis("Horizontal1", 1);
        // Within 110 frames the panel shows with the timer at 00:00, and 250 frames later player
        // one is still dead at -100 with an empty counter.
        Run(110);
        Assert.True(Panel.activeSelf);
        Assert.Equal("00:00", Get<Text>("Time").text);
        Run(250);
        Assert.Equal("Dead", Trigger("Player1"));
        Assert.Equal(-100, At("Player1").x);
        Assert.Equal("", Get<TextMesh>("Player1/Compteur").text);
    }

    [Fact]
    public void TheCameraScrollsRightWithAPlayerAndUpOrDownNearTheLimits()
    {
        Input.SetAxis("Horizontal1", 1);
        Run(60);
        Assert.Equal(3, At("Player1").x, 3);
        // Sixty frames at 0.1 take player one from -3 to 3, and the camera follows at 3 - 1.78 =
        // 1.22.
        Assert.Equal(3 - 1.78f, At("Main Camera").x, 2);
        Input.SetAxis("Horizontal1", 0);
        Find("Player2").transform.position = new Vector3(1, 3, 0);
        Run(1);
        // Player two at y 3 lifts the camera to 2.5; at y -6 it lowers it to -2.
        Assert.Equal(2.5f, At("Main Camera").y, 3);
        Find("Player2").transform.position = new Vector3(1, -6, 0);
        Run(1);
        Assert.Equal(-2, At("Main Camera").y, 3);
    }

    [Fact]
    public void TheDroneWakesWhenSeenAndDiesWithTheLivePlayerItTouches()
    {
        Press("Jump1");
        Input.SetAxis("Horizontal1", 1);
        Run(60);
        // The drone holds at x 14 until it has been seen, then moves.
        Assert.Equal(14, At("Drone").x);
        Run(50);
        Assert.NotEqual(14, At("Drone").x);
        Send("Drone", "OnTriggerEnter2D", "Player1");
        Assert.Equal("Dead", Trigger("Player1"));
        Assert.Equal("Dead", Trigger("Drone"));
        Assert.False(Get<Collider2D>("Drone").enabled);
        // The dead drone stays in the scene for 20 frames, or 0.4 s, and is gone by 26 frames, or
        // 0.52 s.
        Run(20);
        Assert.NotNull(GameObject.Find("Drone"));
        Run(6);
        Assert.Null(GameObject.Find("Drone"));
    }

    [Fact]
    public void TheDroneSweepsForFourLegsThenOrbitsForFourLegsAndDiesOnGround()
    {
        Press("Jump1");
        Find("Drone").SendMessage("OnBecameVisible");
        // The sweep mode is a private field, so reflection reads it.
        FieldInfo mode = typeof(Drone).GetField("modeHorizontal", BindingFlags.Instance | BindingFlags.NonPublic);
        bool Sweeping() => (bool)mode.GetValue(Get<Drone>("Drone"));
        // The 600-frame cap, or 12 s, stops the loop if the sweep never ends; the assert after it
        // catches that case.
        for (int frames = 0; Sweeping() && frames < 600; frames++)
        {
            Run(1);
        }
        Assert.False(Sweeping());
        // Orbiting still holds at 250 frames and has turned back into sweeping by 300.
        Run(250);
        Assert.False(Sweeping());
        Run(50);
        Assert.True(Sweeping());
        Send("Drone", "OnTriggerEnter2D", "Ground");
        Assert.Equal("Dead", Trigger("Drone"));
    }

    [Fact]
    public void TheSoldierFiresBurstsOfThreeAtTheCarrierAndItsBulletsKillOrGo()
    {
        Take("Player1");
        Find("Player1").transform.position = new Vector3(11.8f, 0, 0);
        Press("Jump1");
        // After 99 frames no bullet exists; by 129 frames one burst of three is out, with the gun
        // at 90 and the first bullet aimed one unit straight above it.
        Run(99);
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
        Run(30);
        Bullet[] bullets = Object.FindObjectsOfType<Bullet>();
        Assert.Equal(3, bullets.Length);
        Assert.Equal(90, Get<Soldier>("Soldier").gunAngle);
        Vector3 aim = bullets[0].target - At("Gun");
        Assert.Equal(0, aim.x, 3);
        Assert.Equal(1, aim.y, 3);
        Run(60);
        // Sixty more frames do not remove the bullets on their own.
        Assert.Equal(3, Object.FindObjectsOfType<Bullet>().Length);
        bullets[0].gameObject.SendMessage("OnTriggerEnter2D", Get<Collider2D>("Player1"));
        Assert.Equal("Dead", Trigger("Player1"));
        int sounds = Sounds("Player1");
        // A second bullet on the already dead player plays no further sound, so it does not kill
        // again.
        bullets[1].gameObject.SendMessage("OnTriggerEnter2D", Get<Collider2D>("Player1"));
        Assert.Equal(sounds, Sounds("Player1"));
        bullets[2].gameObject.SendMessage("OnTriggerEnter2D", Get<Collider2D>("Ground"));
        Run(1);
        // After the third bullet hits the ground, no bullets are left a frame later.
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
    }

    [Fact]
    public void TheSoldiersGunTakesOneOfFourPosesByTheAngleToItsTarget()
    {
        Take("Player1");
        // Each tuple is a carrier position and the pose the gun should take there; three frames
        // let the soldier aim before the check.
        var poses = new[] { (6f, -2.7f, 0), (8f, 1f, 45), (11.9f, 1f, 90), (8f, -6.5f, -45) };
        foreach (var (x, y, pose) in poses)
        {
            Find("Player1").transform.position = new Vector3(x, y, 0);
            Run(3);
            Assert.Equal(pose, Get<Animator>("Soldier").values["angle"]);
        }
    }

    [Fact]
    public void TheDrillKillsALivePlayerAndItsDetectorCountsThePlayersInside()
    {
        Send("Drill", "OnTriggerEnter2D", "Player1");
        Assert.Equal("Dead", Trigger("Player1"));
        Send("Drill/Detector", "OnTriggerEnter2D", "Player1");
        Send("Drill/Detector", "OnTriggerEnter2D", "Player2");
        Send("Drill/Detector", "OnTriggerExit2D", "Player1");
        // One player still inside keeps the flag true; it turns false only when both have left.
        Assert.Equal(true, Get<Animator>("Drill").values["playerInRadius"]);
        Send("Drill/Detector", "OnTriggerExit2D", "Player2");
        Assert.Equal(false, Get<Animator>("Drill").values["playerInRadius"]);
    }

    [Fact]
    public void TheLevelLaysRandomPavementEdgeToEdgeUnderOneWideColliderAndTilesTheBackground()
    {
        SpriteRenderer[] Tiles(string name) => Object.FindObjectsOfType<SpriteRenderer>()
            .Where(s => s.name.StartsWith(name)).OrderBy(s => s.transform.position.x).ToArray();
        SpriteRenderer[] pavement = Tiles("Trottoir");
        Assert.Equal(-10, pavement[0].transform.position.x);
        for (int i = 1; i < pavement.Length; i++)
        {
            // Each tile starts where the one before it ends, within three decimal places, so the
            // pavement has no gaps or overlaps.
            Assert.Equal(pavement[i - 1].transform.position.x + pavement[i - 1].bounds.size.x, pavement[i].transform.position.x, 3);
        }
        Assert.InRange(pavement.Last().transform.position.x, 98, 100);
        // More than one tile width proves the pavement uses a mix of pieces.
        Assert.True(pavement.Select(s => s.bounds.size.x).Distinct().Count() > 1);
        Assert.Equal(10000, Get<BoxCollider2D>("Ground").size.x);
        // Background tiles sit every 20 units from -10 to 90.
        Assert.Equal(new float[] { -10, 10, 30, 50, 70, 90 }, Tiles("bg").Select(s => s.transform.position.x));
    }

    [Fact]
    public void TheWinTriggerSetsOffTheExplosionsOneByOne()
    {
        Press("Jump1");
        Send("WinTrigger", "OnTriggerEnter2D", "Player1");
        // The first explosion fires at once and the next only ten frames later; by 110 frames the
        // tenth has fired.
        Assert.Equal("Boum", Trigger("explosion_0 (0)"));
        Assert.Null(Trigger("explosion_0 (1)"));
        Run(10);
        Assert.Equal("Boum", Trigger("explosion_0 (1)"));
        Assert.Null(Trigger("explosion_0 (2)"));
        Run(100);
        Assert.Equal("Boum", Trigger("explosion_0 (9)"));
    }

    [Fact]
    public void RespawningOrInvinciblePlayersAreNotKilled()
    {
        Press("Jump1");
        Send("LeftBorder", "OnTriggerEnter2D", "Player1");
        int sounds = Sounds("Player1");
        // During the respawn the drill and the drone add no death sound.
        Send("Drill", "OnTriggerEnter2D", "Player1");
        Send("Drone", "OnTriggerEnter2D", "Player1");
        Assert.Equal(sounds, Sounds("Player1"));
        Run(105);
        // 105 frames later the player is still in the respawn state and the drill still does not
        // kill it.
        Send("Drill", "OnTriggerEnter2D", "Player1");
        Assert.Equal("Respawn", Trigger("Player1"));
        Assert.Equal(sounds, Sounds("Player1"));
    }
}
