// The game scene's prefabs the editor would hold (inactive roots the Factory copies): track pieces, obstacles, enemies, pickups, shots and effects; blank shapes, no art.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Kit: local +z runs along the track, y up, the floor's top at y -0.05 (just under the piece's
/// origin, so a runner placed on the origin does not start inside it), lanes at x -2, 0, 2.
/// </summary>
public static class Prefabs {

	public const int PLAYER = 8, POWERUP = 9, TRIGGERS = 10, ENEMY = 11, PURSUER = 12, PROJECTILE = 16;

	static readonly List<GameObject> all = new List<GameObject>();

	public static GameObject[] Build() {
		all.Clear();
		Tracks();
		Obstacles();
		Enemies();
		Pickups();
		Shots();
		Effects();
		return all.ToArray();
	}

	// ---- track pieces: SubBlocInfo, floor, side rails, "exits" ----

	static void Tracks() {
		Straight("TRACK Straight", -10, 10);
		Floor(Straight("TRACK Gap", -10, -3), 3, 10);
		GameObject portal = Part(Straight("TRACK Portal", -10, 10), "Portal", Vector3.zero, TRIGGERS);
		Box(portal, V(0, 1, 0), V(8, 2, 1), true);
		portal.AddComponent<AudioSource>();
		portal.AddComponent<PortalTrigger>();
		Box(Straight("TRACK Cave", -10, 10), V(0, 7.5f, 0), V(8, 1, 20));
		// A corner's depth is how far past the previous exit the runner must get before the
		// track grows: less than the corner's half width, since the runner turns at its centre.
		Turn(Piece("TRACK TurnLeft", 2, V(-4, 0, 0), -90));
		Box(Piece("TRACK SideLeft", 20, V(-10, 0, 0), -90), V(0, -0.55f, 0), V(20, 1, 8));
		Turn(Piece("TRACK TurnRight", 2, V(0, 0, 4), 0));
	}

	static GameObject Piece(string name, float depth, Vector3 exit, float yaw) {
		GameObject g = Root(name);
		SubBlocInfo info = g.AddComponent<SubBlocInfo>();
		info.depthDistance = depth;
		GameObject e = Part(Part(g, "exits", Vector3.zero), "exit", exit);
		e.transform.localRotation = Quaternion.Euler(0, yaw, 0);
		info.exits = new[] { new ExitInfo { exit = e.transform } };
		return g;
	}

	/// <summary>20 long, with a rail on each side: a lane change off the track is a side graze.</summary>
	static GameObject Straight(string name, float z0, float z1) {
		GameObject g = Piece(name, 20, V(0, 0, 10), 0);
		Floor(g, z0, z1);
		Box(g, V(-4.5f, 1, 0), V(1, 2, 20));
		Box(g, V(4.5f, 1, 0), V(1, 2, 20));
		return g;
	}

	static void Floor(GameObject g, float z0, float z1) {
		Box(g, V(0, -0.55f, (z0 + z1) / 2), V(8, 1, z1 - z0));
	}

	/// <summary>8x8 corner with the trigger that lets a swipe turn the runner.</summary>
	static void Turn(GameObject g) {
		Floor(g, -4, 4);
		GameObject t = Part(g, "TriggerRotate", Vector3.zero, TRIGGERS);
		Box(t, V(0, 1, 0), V(8, 2, 8), true);
		t.AddComponent<TriggerRotate>();
	}

	// ---- obstacles (each root carries a BaseObstacle: SubBloc.SetObstacles calls Init/Begin) ----

	static void Obstacles() {
		Solid("OBS Valla", V(0, 0.6f, 0), V(2, 1.2f, 0.4f));
		Solid("OBS Bar", V(0, 3.5f, 0), V(2, 3, 0.5f));
		Solid("OBS Wall", V(0, 2.5f, 0), V(2, 5, 1));
		Solid("OBS Surtidor", V(0, 1.5f, 0), V(2, 3, 2)).tag = "Surtidor";
		GameObject spikes = Solid("OBS_Spikes", V(0, 0.25f, 0), V(2, 0.5f, 1.5f));
		Box(Part(spikes, "TRG Spikes", Vector3.zero, TRIGGERS), V(0, 0.75f, 0), V(2, 0.5f, 1.5f), true);
		spikes.AddComponent<AudioSource>();
		spikes.AddComponent<SpikesSoundPlay>();
		spikes.AddComponent<Animator>().runtimeAnimatorController = Animations.Spikes();

		GameObject chest = Root("OBS Chest", 0, "DESTRUCTIBLE");
		DestructibleObstacle d = chest.AddComponent<DestructibleObstacle>();
		d.collider = Box(chest, V(0, 0.75f, 0), V(2, 1.5f, 1.5f));
		d.animator = chest.AddComponent<Animator>();
		d.animator.runtimeAnimatorController = Animations.Chest();
		chest.AddComponent<AudioSource>();

		Thrower("OBS FireThrower", "PROJ Fireball");
		Thrower("OBS IceThrower", "PROJ Iceball");

		foreach (string sea in new[] { "Water", "Lava", "Space" }) {
			GameObject g = Root("SEA " + sea, TRIGGERS, "SEA_" + sea.ToUpperInvariant());
			Box(g, V(0, -3, 0), V(8, 8, 6), true);
			g.AddComponent<SeaLevelObstacle>();
		}
		Root("COINS Line").AddComponent<CoinsGenerator>();
		GameObject tutorial = Root("TRG Tutorial", TRIGGERS);
		Box(tutorial, V(0, 2, 0), V(8, 4, 2), true);
		tutorial.AddComponent<TriggerTutorial>();
	}

	static GameObject Solid(string name, Vector3 center, Vector3 size) {
		GameObject g = Root(name);
		Box(g, center, size);
		g.AddComponent<BaseObstacle>();
		return g;
	}

	/// <summary>
	/// A block that fires a ball a second back along its lane at the runner's chest; the balls
	/// fly above the track's triggers (portal, corner: 2 high) so they do not set them off.
	/// </summary>
	static void Thrower(string name, string ball) {
		GameObject g = Root(name);
		Box(g, V(0, 1, 0), V(2, 2, 1.5f));
		FireThrowerObstacle f = g.AddComponent<FireThrowerObstacle>();
		f.trStartProjectile = Part(g, "trStartProjectile", V(0, 2.6f, -1.2f)).transform;
		f.trStartProjectile.localRotation = Quaternion.Euler(0, 180, 0);
		f.fireballName = ball;
		f.fireRate = 1;
		f.speed = 20;
		f.projectileTimeout = 2;
		f.audioSource = g.AddComponent<AudioSource>();
	}

	// ---- enemies: tag "Animal" on the root, the tagged body below it ----

	static void Enemies() {
		GameObject g = Root("ANIMAL Skeleton", 0, "Animal");
		Skeleton s = g.AddComponent<Skeleton>();
		Beast(g, s, Animations.Skeleton());
		s.goNormal = Part(g, "goNormal", Vector3.zero);
		GameObject body = Part(s.goNormal, "Body", Vector3.zero, ENEMY, "Skeleton");
		s.thecollider = Box(body, V(0, 1.5f, 0), V(1.2f, 3, 1.2f));
		Box(body, V(0, 1.5f, 0), V(2.4f, 3, 2.4f), true);
		body.AddComponent<SkeletonTriggerDetection>().s = s;
		s.hitTrigger = Box(Part(g, "HitTrigger", Vector3.zero, TRIGGERS), V(0, 1.5f, 1.6f), V(2, 3, 2), true);
		s.hitTrigger.enabled = false;

		g = Root("ANIMAL Spider Ground", 0, "Animal");
		Spider spider = g.AddComponent<Spider>();
		spider.theCollider = Body(g, spider, "Spider", V(1.6f, 1.8f, 1.6f));
		g = Root("ANIMAL Cow", 0, "Animal");
		CowMuu cow = g.AddComponent<CowMuu>();
		cow.theCollider = Body(g, cow, "Cow", V(1.6f, 1.8f, 1.6f));
		g = Root("ANIMAL Zombie", 0, "Animal");
		Zombie zombie = g.AddComponent<Zombie>();
		zombie.theCollider = Body(g, zombie, "Zombie", V(1.2f, 3, 1.2f));
		Dragon();
	}

	static void Beast(GameObject g, Animal a, RuntimeAnimatorController table) {
		a.animator = g.AddComponent<Animator>();
		a.animator.runtimeAnimatorController = table;
		g.AddComponent<AudioSource>();
	}

	static BoxCollider Body(GameObject g, Animal a, string tag, Vector3 size) {
		Beast(g, a, Animations.Beast());
		return Box(Part(g, "Body", Vector3.zero, ENEMY, tag), V(0, size.y / 2, 0), size);
	}

	/// <summary>
	/// The boss: the root's trigger starts the fight; goDragon carries the flight animator and
	/// its events, the model the body animator and its events. The two hit boxes (the head is
	/// critical) and the mouth in front of them sit on the root: the animators here move no
	/// transforms, so nothing would bring goDragon back down from where the death lifts it.
	/// </summary>
	static void Dragon() {
		GameObject g = Root("DRAGON", TRIGGERS);
		Dragon d = g.AddComponent<Dragon>();
		Box(g, V(0, 2, -10), V(10, 6, 12), true);
		d.audioSource = g.AddComponent<AudioSource>();
		d.zOffsetFromPlayer = 18;
		d.goDragon = Part(g, "goDragon", Vector3.zero);
		d.animatorFly = d.goDragon.AddComponent<Animator>();
		d.animatorFly.runtimeAnimatorController = Animations.DragonFly();
		d.goDragon.AddComponent<DragonEventsTranslations>().dragon = d;
		d.model = Part(d.goDragon, "model", Vector3.zero);
		d.animator = d.model.AddComponent<Animator>();
		d.animator.runtimeAnimatorController = Animations.Dragon();
		d.model.AddComponent<DragonEvents>().dragon = d;
		d.skinnedRenderer = Part(d.model, "mesh", Vector3.zero).AddComponent<SkinnedMeshRenderer>();
		d.skinnedRenderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
		DragonBox(d, "Body", V(0, 1.5f, 0), V(3, 3, 3), false);
		DragonBox(d, "Head", V(0, 3.6f, -1), V(1.5f, 1.2f, 1.5f), true);
		d.trMouth = Part(g, "trMouth", V(0, 2, -3)).transform;
		d.fxDust = Part(d.goDragon, "fxDust", Vector3.zero);
		Ps(d.fxDust, "dust");
		d.fxExplosion = Part(d.goDragon, "fxExplosion", Vector3.zero);
		d.canvasTr = Part(g, "canvas", V(0, 6, 0)).transform;
		d.imageBar = Part(d.canvasTr.gameObject, "bar", Vector3.zero).AddComponent<UnityEngine.UI.Image>();
		d.texs = new Texture[10];
		for (int i = 0; i < 10; i++)
			d.texs[i] = new Texture2D(4, 4) { name = "dragon" + i };
	}

	static void DragonBox(Dragon d, string name, Vector3 center, Vector3 size, bool critical) {
		GameObject g = Part(d.gameObject, name, Vector3.zero, ENEMY);
		Box(g, center, size);
		DragonEventCollider c = g.AddComponent<DragonEventCollider>();
		c.dragon = d;
		c.isCritical = critical;
	}

	// ---- pickups: coin and power-ups ----

	static void Pickups() {
		GameObject coin = Root("Coin", POWERUP);
		Box(coin, Vector3.zero, V(0.8f, 0.8f, 0.8f), true);
		coin.AddComponent<CoinController>();
		string[] names = { "ITEM magnet", "ITEM gold_x2", "ITEM points_x2", "ITEM boots", "ITEM arc", "ITEM mistery_cube" };
		EPowerType[] types = { EPowerType.P_MAGNET, EPowerType.P_X2COINS, EPowerType.P_X2SCORE, EPowerType.P_BOOTS, EPowerType.P_HIGHARROW, EPowerType.P_MYSTERYCUBE };
		for (int i = 0; i < names.Length; i++) {
			GameObject g = Root(names[i], POWERUP);
			Box(g, Vector3.zero, V(2, 2, 2), true);
			PowerUp p = g.AddComponent<PowerUp>();
			p.pType = types[i];
			p.trRay = Part(g, "trRay", Vector3.zero).transform;
		}
	}

	// ---- shots: the runner's arrow and ball (collider off: they hit by ray), the throwers' balls, the dragon's ----

	static void Shots() {
		foreach (string name in new[] { "ITEM Launch Arrow", "Bola de fuego luz" }) {
			GameObject g = Root(name, PROJECTILE, "ARROW");
			g.AddComponent<Rigidbody>();
			Box(g, Vector3.zero, V(0.2f, 0.2f, 1)).enabled = false;
			g.AddComponent<AudioSource>();
			ArrowProjectile a = g.AddComponent<ArrowProjectile>();
			a.trail = Part(g, "trail", Vector3.zero).AddComponent<TrailRenderer>();
			a.ps = Ps(g, "ps");
			a.fxImpactBola = Ps(g, "fxImpactBola");
			a.meshBolaGO = Part(g, "meshBola", Vector3.zero);
		}
		Ball<FireProjecticle>("PROJ Fireball");
		Ball<IceProjectile>("PROJ Iceball");
		GameObject dragonBall = Root("OBJ_DragonBall_FX", PROJECTILE, "Projectile");
		dragonBall.AddComponent<Rigidbody>();
		Box(dragonBall, Vector3.zero, V(0.8f, 0.8f, 0.8f), true);
		dragonBall.AddComponent<DragonProjectile>();
	}

	/// <summary>A thrower's ball: it flies along its local +x (rotationOffset turns it down the lane).</summary>
	static void Ball<T>(string name) where T : BaseProjectile {
		GameObject g = Root(name, PROJECTILE, "Projectile");
		g.AddComponent<Rigidbody>();
		Box(g, Vector3.zero, V(0.6f, 0.6f, 0.6f));
		T p = g.AddComponent<T>();
		p.rotationOffset = V(0, -90, 0);
		GameObject fx = Part(g, "fxCollision", Vector3.zero);
		Ps(fx, "burst");
		GameObject[] model = { Part(g, "model", Vector3.zero) };
		if (p is FireProjecticle f) {
			f.fxCollision = fx;
			f.model = model;
		}
		else if (p is IceProjectile i) {
			i.fxCollision = fx;
			i.model = model;
		}
	}

	// ---- effects ----

	static void Effects() {
		foreach (string name in new[] { "HIT Enemy", "HIT Obstacle", "Hit DRAGON", "Hit DRAGON CRIT" }) {
			GameObject g = Root(name);
			Ps(g, "sparks");
			Ps(g, "smoke");
			g.AddComponent<ParticlesHit>();
		}
		foreach (string name in new[] { "Lava PS DROP", "Lava PS TRIAL", "Water PS DROP" })
			Root(name).AddComponent<ParticleSystem>().duration = 2;
		foreach (string name in new[] { "PS_Clouds", "PS_Snow", "PS_Lava", "PS_Asteroids" }) {
			GameObject g = Root(name);
			g.AddComponent<ParticleSystem>().loop = true;
			g.AddComponent<nuvolsArrowController>();
		}
	}

	// ---- shapes ----

	static GameObject Root(string name, int layer = 0, string tag = "Untagged") {
		GameObject g = Make.Obj(name);
		g.SetActive(false);
		g.layer = layer;
		g.tag = tag;
		all.Add(g);
		return g;
	}

	static GameObject Part(GameObject parent, string name, Vector3 position, int layer = 0, string tag = "Untagged") {
		GameObject g = Make.Obj(name, parent.transform, position);
		g.layer = layer;
		g.tag = tag;
		return g;
	}

	static BoxCollider Box(GameObject g, Vector3 center, Vector3 size, bool trigger = false) {
		BoxCollider b = g.AddComponent<BoxCollider>();
		b.center = center;
		b.size = size;
		b.isTrigger = trigger;
		return b;
	}

	static ParticleSystem Ps(GameObject parent, string name) {
		return Part(parent, name, Vector3.zero).AddComponent<ParticleSystem>();
	}

	static Vector3 V(float x, float y, float z) {
		return new Vector3(x, y, z);
	}
}
