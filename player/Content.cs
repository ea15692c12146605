// The game's content in its plainest working form, built as the Unity scene and its prefabs would
// hold it: the worlds (with their levels), the planes and the achievement catalogue. Art and sound
// are blank placeholders.
using System.Collections.Generic;
using UnityEngine;

public static class Content
{
    public const int RunwayLayer = 8;
    public const float BlockWidth = 16f;
    // Where layerPlayer stands: the plane starts here and its x stays here while the world moves.
    public static readonly Vector3 PlayerStart = new Vector3(-4f, -2.8f, 0f);
    // The first block of every level starts here, so the plane stands on its runway.
    const float LevelStart = -8f;

    class World
    {
        public int id;
        public string name;
        public int unlockCoins;
        public int unlockDistance;
        public int[] next;
        public World(int id, string name, int unlockCoins, int unlockDistance, params int[] next)
        {
            this.id = id; this.name = name; this.unlockCoins = unlockCoins;
            this.unlockDistance = unlockDistance; this.next = next;
        }
    }

    // The worlds of AchievementManager's stage switch; OldPlayerData maps the first four saved
    // names to 0, 2, 4 and 6. A world that unlocks others plays Normal (with a finish line at
    // unlockDistance) until cleared.
    static readonly World[] worlds =
    {
        new World(0, "Pyramids", 0, 60, 1, 8),
        new World(1, "Underworld", 30, 70, 2),
        new World(2, "Mountains", 60, 80, 3, 9),
        new World(3, "Cave", 90, 90, 4),
        new World(4, "Metropolis", 120, 100, 5, 10),
        new World(5, "PolarIce", 150, 110, 6),
        new World(6, "DeepForest", 180, 120, 7, 11),
        new World(7, "Space", 240, 0),
        new World(8, "GreenForest", 100, 0),
        new World(9, "PyramidsNight", 150, 0),
        new World(10, "MetropolisNight", 200, 0),
        new World(11, "MountainsNight", 250, 0),
    };

    public static WorldData Worlds(Transform prefabs)
    {
        WorldData data = ScriptableObject.CreateInstance<WorldData>();
        data.worldProperty = new List<WorldProperty>();
        foreach (World w in worlds)
        {
            data.worldProperty.Add(new WorldProperty
            {
                worldID = w.id,
                worldName = w.name,
                worldNameKey = "WORLD_" + w.name.ToUpperInvariant(),
                sceneName = w.name,
                levelData = Level(prefabs, w),
                unlockCoins = w.unlockCoins,
                unlockDistance = w.unlockDistance,
                unlockNextWorldID = w.next,
            });
        }
        return data;
    }

    public static PlaneData Planes(Transform prefabs)
    {
        PlaneData data = ScriptableObject.CreateInstance<PlaneData>();
        data.planeProperty = new List<PlaneProperty>
        {
            Plane(prefabs, 0, "Biplane", 0, 0),
            Plane(prefabs, 1, "Glider", 50, 3),
            Plane(prefabs, 2, "Jet", 100, 8),
            Plane(prefabs, 3, "Seaplane", 200, 15),
            Plane(prefabs, 4, "Rocket", 400, 25),
        };
        // The hidden plane SecretData grants; it is listed only once owned.
        PlaneProperty secret = Plane(prefabs, 50, "Vivivi", 0, 999);
        secret.isHidden = true;
        data.planeProperty.Add(secret);
        return data;
    }

    static PlaneProperty Plane(Transform prefabs, int id, string name, int coins, int stars)
    {
        GameObject go = Scene.Obj(name, prefabs, Vector3.zero);
        go.tag = "Player";
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<AudioSource>();
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody2D>().angularDrag = 5;
        go.AddComponent<CircleCollider2D>().radius = 0.3f;
        PlaneControl plane = go.AddComponent<PlaneControl>();
        plane.runwayMask = 1 << RunwayLayer;

        GameObject smoke = Scene.Obj(name + "Smoke", prefabs, Vector3.zero);
        PlaneParticles particles = smoke.AddComponent<PlaneParticles>();
        particles.particle = smoke.AddComponent<ParticleSystem>();

        GameObject explode = Scene.Obj(name + "Explode", prefabs, Vector3.zero);
        explode.AddComponent<ParticleSystem>();

        return new PlaneProperty
        {
            planeID = id,
            planeName = name,
            planeNameKey = "PLANE_" + (id + 1),
            unlockCoins = coins,
            unlockStars = stars,
            plane = plane,
            smoke = particles,
            explodeEffect = explode,
            explodeSound = AudioClip.Create("Explode"),
            flyingSound = AudioClip.Create("Engine"),
        };
    }

    // One header per statistic AchievementManager awards, with its keys and thresholds.
    public static AchievementData Achievements()
    {
        AchievementData data = ScriptableObject.CreateInstance<AchievementData>();
        data.headerProperty = new List<AchievementHeaderProperty>
        {
            Header("TotalFlown", "TOTALFLY", "TOTALFLY", 1000, 2500, 10000),
            Header("Crashed", "CRASHED", "CRASHED", 10, 50, 250),
            Header("BestFlown", "BESTFLY", "BESTFLY", 300, 600, 1000),
            Header("LongestFlown", "BESTLONG", "BESTLONG", 500, 1000, 2000),
            Header("CoinsCollected", "TOTALCOINS", "TOTALCOINS", 10, 50, 200),
            Header("ContinueUsed", "TOTALCONTINUED", "TOTALCONTINUED", 5, 25, 100),
            Header("TimePlayed", "PLAYTIME", "PLAYTIME", 3, 30, 300),
            Header("CoinsUsed", "COINUSED", "COINUSED", 5, 25, 100),
            Header("TakeOffs", "TAKEOFF", "TAKEOFF", 5, 25, 125),
            Header("DailyLogin", "DAILYLOGIN", "DAILYLOGIN", 2, 3, 5),
            Stage("Pyramids", "STAGE1", "STAGE1", 4, 6, 8),
            Stage("Underworld", "STAGE1", "STAGE1", 6, 9, 12),
            Stage("Mountains", "STAGE3", "STAGE3", 60, 120, 180),
            Stage("Cave", "STAGE3", "STAGE3", 180, 240, 300),
            Stage("Metropolis", "BESTFLY", "BESTFLY", 250, 300, 350),
            Stage("PolarIce", "BESTFLY", "BESTFLY", 300, 350, 400),
            Stage("DeepForest", "STAGE7", "STAGE7", 2, 4, 6),
            Stage("Space", "STAGE8", "STAGE8", 3, 6, 9),
            Stage("GreenForest", "STAGE1", "STAGE1", 5, 7, 9),
            Stage("PyramidsNight", "STAGE3", "STAGE3", 120, 180, 240),
            Stage("MetropolisNight", "BESTFLY", "BESTFLY", 250, 300, 350),
            Stage("MountainsNight", "STAGE12", "STAGE12", 10, 20, 30),
        };
        data.headerProperty[6].stringFomat = "TimeSpan";
        return data;
    }

    static AchievementHeaderProperty Header(string status, string name, string progress, params int[] thresholds)
    {
        return Header(status, "ACHIEVE_" + name + "_HEADER", "ACHIEVE_" + progress + "_PROGRESS", "ACHIEVE_" + name + "_1", thresholds);
    }

    static AchievementHeaderProperty Stage(string world, string name, string progress, params int[] thresholds)
    {
        return Header("Stage" + world, "WORLD_" + world.ToUpperInvariant(), "ACHIEVE_" + progress + "_PROGRESS", "ACHIEVE_" + name + "_1", thresholds);
    }

    static AchievementHeaderProperty Header(string status, string nameKey, string progressKey, string tierKey, int[] thresholds)
    {
        AchievementHeaderProperty header = new AchievementHeaderProperty
        {
            headerStatus = status,
            headerNameKey = nameKey,
            headerProgressKey = progressKey,
            stringFomat = string.Empty,
            achievementProperty = new List<AchievementProperty>(),
        };
        for (int tier = 1; tier <= 3; tier++)
        {
            header.achievementProperty.Add(new AchievementProperty
            {
                achievementID = status + tier,
                achievementNameKey = tierKey,
                achievememtParam = thresholds[tier - 1],
                achievementStar = tier,
            });
        }
        return header;
    }

    // A level prefab: a Normal track (runway, course and finish line, played once) and an Endless
    // one (runway, then course blocks that repeat).
    static LevelData Level(Transform prefabs, World w)
    {
        GameObject root = Scene.Obj("Level" + w.name, prefabs, Vector3.zero);
        LevelData level = root.AddComponent<LevelData>();
        level.resurrectRate = new int[] { 3, 6, 12 };
        level.coinCollectRate = 1;

        GameObject normal = Scene.Obj("Normal", root.transform, Vector3.zero);
        level.levelNormal = normal.AddComponent<LevelManager>();
        SceneryLayer track = Layer(normal.transform, "Track", false);
        Block(track.transform, 0, w, true);
        // The finish line stands unlockDistance ahead of the plane's start.
        float finish = PlayerStart.x + w.unlockDistance - LevelStart;
        int blocks = Mathf.FloorToInt(finish / BlockWidth) + 2;
        for (int i = 1; i < blocks; i++)
        {
            GameObject block = Block(track.transform, i, w, false);
            float x = finish - i * BlockWidth;
            if (x >= 0 && x < BlockWidth)
            {
                GameObject line = Scene.Obj("FinishLine", block.transform, new Vector3(x, 0, 0));
                Box(line, new Vector2(0.5f, 12f));
                line.AddComponent<FinishLine>();
            }
        }

        GameObject endless = Scene.Obj("Endless", root.transform, Vector3.zero);
        level.levelEndless = endless.AddComponent<LevelManager>();
        Block(Layer(endless.transform, "Runway", false).transform, 0, w, true);
        SceneryLayer course = Layer(endless.transform, "Course", true);
        for (int i = 1; i <= 3; i++) Block(course.transform, i, w, false);
        return level;
    }

    static SceneryLayer Layer(Transform parent, string name, bool infinite)
    {
        SceneryLayer layer = Scene.Obj(name, parent, Vector3.zero).AddComponent<SceneryLayer>();
        layer.isInfinite = infinite;
        return layer;
    }

    // A block of the course: ground all along, then the runway or the world's coins and obstacles.
    static GameObject Block(Transform layer, int index, World w, bool runway)
    {
        GameObject go = Scene.Obj("Block" + index, layer, new Vector3(LevelStart + index * BlockWidth, 0, 0));
        SceneryBlock block = go.AddComponent<SceneryBlock>();
        List<GameObject> spawn = new List<GameObject>();

        Lethal(go, "Ground", new Vector3(8, -5, 0), new Vector2(BlockWidth, 1));
        if (runway)
        {
            // A solid strip whose top the plane (radius 0.3) rests on.
            GameObject strip = Scene.Obj("Runway", go.transform, new Vector3(4, PlayerStart.y - 0.55f, 0));
            strip.layer = RunwayLayer;
            Box(strip, new Vector2(8, 0.5f)).isTrigger = false;
        }
        else
        {
            for (int i = 0; i < 3; i++) spawn.Add(Coin(go, new Vector3(3 + 5 * i, 0, 0)));
            spawn.AddRange(Obstacles(go, w.id));
        }
        block.spawnList = spawn.ToArray();
        return go;
    }

    // Each world shows the obstacles its stage achievement counts; lethal ones keep clear of the
    // middle of the screen, where a careful flight passes.
    static List<GameObject> Obstacles(GameObject block, int world)
    {
        List<GameObject> list = new List<GameObject>();
        switch (world)
        {
            case 1:
            case 5:
            case 9:
                GameObject mover = Lethal(block, "Mover", new Vector3(8, -4, 0), new Vector2(1, 1));
                ObstracleMove move = mover.AddComponent<ObstracleMove>();
                move.toPosition = world == 5 ? new Vector2(3, 0) : new Vector2(0, 1);
                list.Add(mover);
                break;
            case 2:
                GameObject bar = Scene.Obj("Rotator", block.transform, new Vector3(8, -3.9f, 0));
                bar.AddComponent<ObstracleRotator>().speed = 0.25f;
                Lethal(bar, "Bar", Vector3.zero, new Vector2(2, 0.3f));
                list.Add(bar);
                break;
            case 3:
                GameObject portal = Scene.Obj("Portal", block.transform, new Vector3(6, 0, 0));
                Box(portal, new Vector2(0.5f, 3));
                Transform exit = Scene.Obj("PortalExit", block.transform, new Vector3(11, 0.5f, 0)).transform;
                portal.AddComponent<ObstraclePortal>().destinationPortal = exit;
                GameObject stalactite = Lethal(block, "Stalactite", new Vector3(13, 4.2f, 0), new Vector2(1, 1.5f));
                ObstracleBlink blink = Scene.Obj("Blink", block.transform, Vector3.zero).AddComponent<ObstracleBlink>();
                blink.gameobj = new GameObject[] { stalactite };
                blink.speed = 1;
                blink.isActiveFirst = true;
                list.Add(portal);
                break;
            case 4:
            case 10:
                GameObject line = Lethal(block, "Line", new Vector3(8, 4, 0), new Vector2(6, 0.3f));
                line.AddComponent<SpriteRenderer>();
                ObstracleBlink fade = line.AddComponent<ObstracleBlink>();
                fade.isActiveLine = true;
                fade.speed = 1;
                list.Add(line);
                break;
            case 6:
                GameObject saw = Lethal(block, "Sawblade", new Vector3(8, -3.8f, 0), Vector2.zero);
                saw.AddComponent<ObstracleRotator>().speed = 1;
                list.Add(saw);
                list.Add(Tag(block, new Vector3(10, 0, 0), "EscapeSawblade"));
                break;
            case 7:
                GameObject laser = Lethal(block, "Laser", new Vector3(8, 4, 0), new Vector2(0.3f, 2));
                laser.AddComponent<SpriteRenderer>();
                ObstracleLaser shot = laser.AddComponent<ObstracleLaser>();
                shot.timeDelay = 1;
                shot.timeShoot = 1;
                list.Add(laser);
                list.Add(Tag(block, new Vector3(10, 0, 0), "EscapeLasers"));
                break;
            case 8:
                // Passing the trigger fades the gate out of the way.
                GameObject gate = Lethal(block, "Gate", new Vector3(12, 4, 0), new Vector2(1, 2));
                gate.AddComponent<SpriteRenderer>();
                gate.AddComponent<ObstracleBlink>().gameobj = new GameObject[0];
                GameObject trigger = Scene.Obj("Trigger", block.transform, new Vector3(6, 0, 0));
                Box(trigger, new Vector2(0.5f, 10));
                ObstracleTrigger send = trigger.AddComponent<ObstracleTrigger>();
                send.target = gate;
                send.key = "UnFade";
                list.Add(gate);
                break;
            case 11:
                GameObject wind = Scene.Obj("WindZone", block.transform, new Vector3(8, 0, 0));
                Box(wind, new Vector2(2, 10));
                wind.AddComponent<ObstracleWindZone>().direc = new Vector2(0, 2);
                list.Add(wind);
                list.Add(Tag(block, new Vector3(10, 0, 0), "EscapeWindZone"));
                break;
            default:
                list.Add(Lethal(block, "Pillar", new Vector3(8, -3.75f, 0), new Vector2(1, 1.5f)));
                break;
        }
        return list;
    }

    // Passing it adds one to the run's tag counter.
    static GameObject Tag(GameObject block, Vector3 position, string key)
    {
        GameObject go = Scene.Obj(key, block.transform, position);
        Box(go, new Vector2(0.5f, 10));
        ObstracleTag tag = go.AddComponent<ObstracleTag>();
        tag.key = key;
        tag.isIntValue = true;
        tag.intValue = 1;
        tag.isIncreasement = true;
        return go;
    }

    static GameObject Coin(GameObject block, Vector3 position)
    {
        GameObject coin = Scene.Obj("Coin", block.transform, position);
        coin.tag = "Coin";
        Circle(coin, 0.4f);
        return coin;
    }

    // Anything tagged Ground crashes the plane; a zero size makes a round one.
    static GameObject Lethal(GameObject block, string name, Vector3 position, Vector2 size)
    {
        GameObject go = Scene.Obj(name, block.transform, position);
        go.tag = "Ground";
        if (size == Vector2.zero) Circle(go, 0.8f); else Box(go, size);
        return go;
    }

    static BoxCollider2D Box(GameObject go, Vector2 size)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = size;
        box.isTrigger = true;
        return box;
    }

    static void Circle(GameObject go, float radius)
    {
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = true;
    }
}
