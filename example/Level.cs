using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the level as its scene would: the objects the scripts look up by name, with their
/// components, children and inspector values. There is no art: a sprite is only a size.
/// </summary>
public static class Level
{
    /// <summary>
    /// Program registers Build under this key and loads it. SceneManager.Build indexes its
    /// dictionary with the name, so loading any other name throws.
    /// </summary>
    public const string Name = "Level";

    public static void Build()
    {
        var logic = Make("GameLogic", 0, 0).AddComponent<GameLogic>();
        logic.initCoolDownRespawn = 2;
        logic.initCoolDownInvicible = 2;
        var canvas = Make("Canvas", 0, 0);
        logic.panelGameOver = Make("Panel", 0, 0, canvas);
        var time = Make("Time", 0, 4, canvas);
        time.AddComponent<Text>();
        time.AddComponent<TimeRemaining>().timeSec = 30;

        var player1 = MakePlayer("1", -3);
        var player2 = MakePlayer("2", 1);

        // An orthographic size of 5 and a 16:9 view: 17.8 by 10 units. A player respawns at 60% of
        // its height, past limitScreenMoveYMax, so the camera moves up then.
        var camera = Make("Main Camera", 0, 0);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var follow = camera.AddComponent<FollowPlayer>();
        follow.player1 = player1.transform;
        follow.player2 = player2.transform;
        follow.limitScreenMove = 0.6f;
        follow.limitScreenMoveYMax = 0.55f;
        follow.limitScreenMoveYMin = 0.1f;
        // Just outside the view, following the camera.
        Collider(Make("LeftBorder", -9.5f, 0, camera), true).AddComponent<BorderScreenDetector>();
        Collider(Make("RightBorder", 9.5f, 0, camera), true).AddComponent<BorderScreenDetector>();
        Collider(Make("BottomBorder", 0, -5.5f, camera), true).AddComponent<BorderScreenDetector>();

        var tnt = Collider(Make("Tnt", -1, -3), false);
        tnt.AddComponent<Rigidbody2D>();
        Sprite(tnt, 0.3f, 0.3f);
        tnt.AddComponent<Animator>().enabled = false;
        tnt.AddComponent<Tnt>().throwForce = 200;

        var ground = Collider(Make("Ground", 0, -4), false);
        ground.tag = "Ground";
        var pavement = ground.AddComponent<Trottoir_manager>();
        pavement.trottoirs = new[] { Prefab("Trottoir0", 2, 1), Prefab("Trottoir1", 1.5f, 1), Prefab("Trottoir2", 1, 1) };
        pavement.startPos = new Vector2(-10, -4);
        pavement.endingPosX = 100;
        var background = Make("Background", 0, 0).AddComponent<bgManager>();
        background.bg = Prefab("bg", 20, 10);
        background.startPos = new Vector2(-10, 0);
        background.endingPosX = 100;

        // Out of view to the right: it wakes once the camera has scrolled about 5 units.
        var drone = Collider(Make("Drone", 14, 2), true);
        // The SpriteRenderer is what makes Engine.Step send OnBecameVisible. That happens on the
        // first frame the drone's x falls inside the view, once the camera reaches x ≈ 14 − 8.89 ≈
        // 5.1.
        Sprite(drone, 1, 0.5f);
        drone.AddComponent<Animator>();
        var flight = drone.AddComponent<Drone>();
        flight.range = 90;
        flight.speedHorizontal = 5;
        // With the camera at the origin, viewport y 0.7 maps to (0.7 − 0.5) * 10 = 2, the drone's
        // starting height. Viewport x 0.3 and 0.7 map to ∓0.2 * 17.78 ≈ ∓3.56 world units around
        // the camera.
        flight.centerViewPort = new Vector2(0.5f, 0.7f);
        flight.leftBoundViewPort = new Vector2(0.3f, 0.7f);
        flight.rightBoundViewPort = new Vector2(0.7f, 0.7f);

        var soldier = Make("Soldier", 12, -3);
        // Flipped to face left, toward the players, as the gun's place on its left shows.
        Sprite(soldier, 0.5f, 1).flipX = true;
        soldier.AddComponent<Animator>();
        var gun = Make("Gun", -0.16f, 0.24f, soldier);
        gun.AddComponent<Gun>();
        soldier.AddComponent<Soldier>().gun = gun;
        var weapon = gun.AddComponent<SoldierGun>();
        weapon.cooldownBlast = 0.2f;
        weapon.distMinDetection = 25;
        weapon.prefabBullet = Collider(Make("Bullet", 0, 0), true);
        var bullet = weapon.prefabBullet.AddComponent<Bullet>();
        bullet.speed = 0.05f;
        bullet.cooldownDeath = 2;
        bullet.prefabGun = gun;
        // Out of the roots, the bullet's own Start and Update never run. Instantiate copies rejoin
        // the roots with speed, cooldownDeath and prefabGun carried over by MemberwiseClone, so
        // every copy points at this same Gun.
        Engine.MakePrefab(weapon.prefabBullet);

        var drill = Collider(Make("Drill", 5, -3), true);
        drill.AddComponent<Animator>();
        drill.AddComponent<Drill>();
        Collider(Make("Detector", 0, 0, drill), true).AddComponent<Drill_detector>();

        Collider(Make("WinTrigger", 90, -3), true).AddComponent<Wintrigger>();
        for (int i = 0; i < 10; i++)
        {
            Make("explosion_0 (" + i + ")", 85 + i, 0).AddComponent<Animator>();
        }
    }

    private static GameObject MakePlayer(string number, float x)
    {
        var body = Collider(Make("Player" + number, x, -3), false);
        body.tag = "Player";
        body.AddComponent<Rigidbody2D>();
        Sprite(body, 0.5f, 1);
        body.AddComponent<Animator>();
        body.AddComponent<AudioSource>();
        var player = body.AddComponent<Player>();
        player.playerNumber = number;
        player.cooldownTnT = 5;
        player.jump = new AudioClip { name = "jump" };
        player.death = new AudioClip { name = "death" };
        player.yeah = new AudioClip { name = "yeah" };
        var controller = body.AddComponent<PlayerController>();
        controller.translationSpeed = 0.1f;
        controller.translationSpeedRolling = 0.15f;
        controller.jumpForce = 300;
        controller.cooldownRolling = 0.5f;
        // These offsets follow the 0.5 by 1 sprite. Bottom at -0.5 sits on its lower edge, the
        // bounds at ±0.3 lie just past its half-width of 0.25, and Compteur at 0.7 lies above its
        // top at 0.5.
        Make("Compteur", 0, 0.7f, body).AddComponent<TextMesh>();
        Collider(Make("Bottom", 0, -0.5f, body), true).AddComponent<Bottom>();
        controller.rightBound = Collider(Make("RightBound", 0.3f, 0, body), true).AddComponent<Bound>();
        controller.leftBound = Collider(Make("LeftBound", -0.3f, 0, body), true).AddComponent<Bound>();
        return body;
    }

    private static GameObject Make(string name, float x, float y, GameObject parent = null)
    {
        var made = new GameObject(name);
        // The parent is set before localPosition because the parent setter keeps the world
        // position (here the origin). The next line therefore makes x and y relative to the
        // parent. With no parent, the setter removes the object from the roots and adds it back,
        // so it stays a root exactly once.
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, y, 0);
        return made;
    }

    private static GameObject Collider(GameObject owner, bool isTrigger)
    {
        owner.AddComponent<BoxCollider2D>().isTrigger = isTrigger;
        return owner;
    }

    private static SpriteRenderer Sprite(GameObject owner, float width, float height)
    {
        var sprite = owner.AddComponent<SpriteRenderer>();
        sprite.spriteSize = new Vector2(width, height);
        return sprite;
    }

    private static Transform Prefab(string name, float width, float height)
    {
        var prefab = Make(name, 0, 0);
        Sprite(prefab, width, height);
        Engine.MakePrefab(prefab);
        return prefab.transform;
    }
}
