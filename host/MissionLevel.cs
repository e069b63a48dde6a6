// A mission level as the host builds it: one small level holding every kind of gameplay object once, wired as the
// game's scripts expect (the "1_weapons" registries, the MainCamera, the player with its weapons and HUD, the pause
// menu). The mission index only chooses names.
using UnityEngine;

/// <summary>
/// Build is the only public method, and its steps share state through the scene itself. Later steps
/// look up objects that earlier ones created by name ("1_weapons", "player", "globals",
/// "world_clipper", "factory", "explosion_set_plane", "gui_info_text", "destroyable_templates").
/// Every level event goes into the one sorted trigger list on the camera's camera_movement.
/// </summary>
public static class MissionLevel
{
	/// <summary>
	/// Build indexes this by mission: level 5 gives index 0 ("green"), level 9 gives 2 ("siberia"),
	/// level 21 gives 8 ("sea"). Levels 13 and 15 give indices 4 and 5 ("egypt"), the one value
	/// that makes Bosses pick boss_pyramid over boss_tesla.
	/// </summary>
	static readonly string[] s_gizmo_dirs = { "green", "green", "siberia", "siberia", "egypt", "egypt", "sea", "sea", "sea" };

	/// <summary>
	/// All masks here are built from this layer. 1 &lt;&lt; 10 is 1024; ~(1 &lt;&lt; 10) sets every
	/// layer bit except the player's, so a shot with that mask skips the player's own objects.
	/// </summary>
	public const int c_player_layer = 10;

	/// <summary>
	/// The parent is set before localPosition, so local_pos is relative to the parent. With no
	/// parent the object stays at the scene root and local_pos is its world position.
	/// </summary>
	static GameObject Obj(string name, Transform parent, Vector3 local_pos)
	{
		GameObject go = new GameObject(name);
		if (parent)
			go.transform.parent = parent;
		go.transform.localPosition = local_pos;
		return go;
	}

	/// <summary>
	/// includeInactive is true, so inactive children are relabelled too. Only children that exist
	/// at the time of the call change layer; anything attached later keeps its own layer. That is
	/// why Player calls this last.
	/// </summary>
	static void SetLayer(GameObject go, int layer)
	{
		foreach (Transform t in go.GetComponentsInChildren(typeof(Transform), true))
			t.gameObject.layer = layer;
	}

	/// <summary>
	/// Returns a 1x1 texture whose only distinguishing data is its name.
	/// </summary>
	static Texture Tex(string name)
	{
		Texture2D tex = new Texture2D(1, 1);
		tex.name = name;
		return tex;
	}

	/// <summary>
	/// The sound sits on its own child at the parent's origin. playOnAwake is off, so it plays only
	/// when a script starts it.
	/// </summary>
	static AudioSource Sound(string name, Transform parent)
	{
		AudioSource source = Obj(name, parent, Vector3.zero).AddComponent<AudioSource>();
		source.clip = new AudioClip(name, 1f);
		source.playOnAwake = false;
		return source;
	}

	/// <summary>
	/// Each call makes a new material on the built-in "Diffuse" shader, named so it can be told
	/// apart. Two calls with the same name still give two separate materials.
	/// </summary>
	static Material Mat(string name)
	{
		Material material = new Material(Shader.Find("Diffuse"));
		material.name = name;
		return material;
	}

	// a legacy particle emitter that emits while emit is on
	static ParticleEmitter Emitter(string name, Transform parent, float speed)
	{
		// Particles live 1.5 s and move along local z at speed. Emission stays at 0 per second, so
		// the emitter is silent until a caller raises it. With useWorldSpace on, particles already
		// emitted stay where they are in the world when the emitter moves.
		GameObject go = Obj(name, parent, Vector3.zero);
		ParticleEmitter emitter = go.AddComponent<ParticleEmitter>();
		emitter.minEnergy = emitter.maxEnergy = 1.5f;
		emitter.minEmission = emitter.maxEmission = 0;
		emitter.localVelocity = new Vector3(0, 0, speed);
		emitter.useWorldSpace = true;
		emitter.emit = false;
		go.AddComponent<ParticleRenderer>();
		return emitter;
	}

	// a one-shot particle burst prefab that destroys itself when done
	static GameObject BurstPrefab(string name)
	{
		// oneShot makes the 10 particles come out together instead of per second. rndVelocity
		// scatters them up to 5 units per axis. autodestruct removes the object once they have
		// died. The prefab is whatever Engine.MakePrefab returns for the object.
		ParticleEmitter emitter = Emitter(name, null, 0);
		emitter.minEmission = emitter.maxEmission = 10;
		emitter.rndVelocity = new Vector3(5, 5, 5);
		emitter.oneShot = true;
		emitter.emit = true;
		emitter.gameObject.AddComponent<ParticleAnimator>().autodestruct = true;
		return Engine.MakePrefab(emitter.gameObject);
	}

	static explosion Explosion(string name, Transform parent)
	{
		// The burst prefab is shared data on the explosion, while the sound is a child object of
		// it.
		explosion exp = Obj(name, parent, Vector3.zero).AddComponent<explosion>();
		exp.particle_1 = BurstPrefab(name + "_particle");
		exp.sound_1 = Sound(name + "_sound", exp.transform);
		return exp;
	}

	// a pool of bullets: the bullet template is a scene object that the pool copies and then hides
	static BulletsManager Pool(string name, Transform parent, int count, float speed, int layer, bool gravity)
	{
		// The template is a child of the pool object. Its layer is set after the bullet and
		// renderer are added, so the whole template carries it. EnemyPool passes 20 bullets and
		// layer 0; the player pools pass layer 10.
		GameObject pool_go = Obj(name, parent, Vector3.zero);
		BulletsManager pool = pool_go.AddComponent<BulletsManager>();
		pool.bullets_cnt = count;
		GameObject template = Obj(name + "_bullet", pool_go.transform, Vector3.zero);
		bullet b = template.AddComponent<bullet>();
		b.speed = speed;
		b.gravity = gravity;
		b.renderer_obj = template.AddComponent<MeshRenderer>();
		SetLayer(template, layer);
		pool.bullet_prefab = template;
		return pool;
	}

	static GUIQuadObj Quad(string name, Transform mgr, float x, float y, float width, float height, float u, float v)
	{
		// All three pairs are taken in the caller's units. For example, SpecialWeapon with type 4
		// asks for a 100x100 quad whose uv corner is (400, 380).
		GUIQuadObj quad = Obj(name, mgr, Vector3.zero).AddComponent<GUIQuadObj>();
		quad.location = new Vector2(x, y);
		quad.size = new Vector2(width, height);
		quad.uv = new Vector2(u, v);
		return quad;
	}

	static GUIText Text(string name, Transform parent, float x, float y)
	{
		// Position is set after parenting and in world terms. For a GUIText it is the viewport
		// point, so (0.5, 0.6) is mid-screen, 60% of the way up.
		GameObject go = Obj(name, parent, Vector3.zero);
		go.transform.position = new Vector3(x, y, 0);
		return go.AddComponent<GUIText>();
	}

	// a GUI texture: position in viewport fractions, pixelInset in pixels
	static GUITexture GuiTex(string name, Transform parent, float x, float y, Rect inset)
	{
		// Zero scale makes the GUITexture's size come from pixelInset alone. For example, the
		// pause texture at (1, 1) with inset (-48, -48, 48, 48) is a 48-pixel square tucked into
		// the top-right corner.
		GameObject go = Obj(name, parent, Vector3.zero);
		go.transform.position = new Vector3(x, y, 0);
		go.transform.localScale = Vector3.zero;
		GUITexture tex = go.AddComponent<GUITexture>();
		tex.texture = Tex(name);
		tex.pixelInset = inset;
		return tex;
	}

	public static void Build(int level, GUISkin skin)
	{
		// Integer division truncates, so level 6 gives (6-5)/2 = 0, the same as level 5. The clamp
		// keeps out-of-range levels valid: level 3 gives -1 and becomes 0, and level 30 gives 12
		// and becomes 8.
		int mission_ix = Mathf.Clamp((level - 5) / 2, 0, s_gizmo_dirs.Length - 1);

		// globals comes first because Bosses reads gizmo_dir back by finding this object by name.
		globals g = Obj("globals", null, Vector3.zero).AddComponent<globals>();
		g.gizmo_dir = s_gizmo_dirs[mission_ix];
		g.difficulty = 1;

		// The order of steps is required. Player finds "1_weapons" from Weapons. MainCamera sets
		// the trigger list that every Trigger call copies. ShopAndBonuses finds the world clipper
		// made in Enemies. Bosses needs "player", "globals" and the destroyable templates. Effects
		// finds the HUD text, the factory and "explosion_set_plane".
		Weapons();
		Transform camera = MainCamera();
		Player(skin, camera);
		Enemies(camera.GetComponent<camera_movement>());
		ShopAndBonuses(camera.GetComponent<camera_movement>(), skin);
		LevelEnd(camera.GetComponent<camera_movement>(), skin);
		Bosses(camera.GetComponent<camera_movement>());
		LevelEvents(camera.GetComponent<camera_movement>());
		Effects(skin);
		Levels.Music();
	}

	// "1_weapons": the registries of weapon sets, bullets and explosions
	static void Weapons()
	{
		// The name "1_weapons" is looked up by Player, which parents the player's bullet pools
		// under this object.
		GameObject weapons_go = Obj("1_weapons", null, Vector3.zero);

		WeaponSetList set_list = weapons_go.AddComponent<WeaponSetList>();
		// Each is a separate prefab built by WeaponSetPrefab with its own three enemy guns.
		set_list.weapon_set_default = WeaponSetPrefab("weapon_set_default");
		set_list.weapon_set_big_plane = WeaponSetPrefab("weapon_set_big_plane");

		BulletSet bullet_set = weapons_go.AddComponent<BulletSet>();
		// Arguments are speed then damage, so rockets fly at 60 and hit for 8, and tank shells fly
		// at 10 and hit for 5. EnemyPool fixes every pool at 20 bullets.
		bullet_set.bullet_rocket = EnemyPool("bullet_rocket", weapons_go.transform, 60, 8);
		bullet_set.bullet_follow = EnemyPool("bullet_follow", weapons_go.transform, 40, 5);
		bullet_set.bullet_flak = EnemyPool("bullet_flak", weapons_go.transform, 50, 5);
		bullet_set.bullet_tank = EnemyPool("bullet_tank", weapons_go.transform, 40, 10);
		// These enemy particle streams are emitters with damage scripts, not bullet pools. The 9
		// mm stream moves at speed 80 and deals 2 per hit.
		bullet_set.bullet_particler_9mm = EnemyParticles("bullet_particler_9mm", weapons_go.transform, 80, 2);
		bullet_set.bullet_particler_18mm = EnemyParticles("bullet_particler_18mm", weapons_go.transform, 80, 4);
		bullet_set.bullet_particler_red = EnemyParticles("bullet_particler_red", weapons_go.transform, 60, 5);
		// the wing planes shoot blue particles that damage what they hit
		bullet_set.bullet_particler_blue = Emitter("bullet_particler_blue", weapons_go.transform, 80);
		// sendCollisionMessage makes hits reach scripts on the objects struck. Masking out layer
		// 10 keeps the wing planes' particles from hitting the player's own plane and its parts.
		WorldParticleCollider blue_hits = bullet_set.bullet_particler_blue.gameObject.AddComponent<WorldParticleCollider>();
		blue_hits.sendCollisionMessage = true;
		blue_hits.collidesWith = ~(1 << c_player_layer);
		bullet_set.bullet_particler_blue.gameObject.AddComponent<particle_damage_player>().damage = 1;

		// ExplosionSet names its objects after the name given, so Bomber can later find
		// "explosion_set_plane" by name.
		ExplosionSetList explosion_list = weapons_go.AddComponent<ExplosionSetList>();
		explosion_list.explosion_set_plane = ExplosionSet("explosion_set_plane", weapons_go.transform);
		explosion_list.explosion_set_tank = ExplosionSet("explosion_set_tank", weapons_go.transform);
		explosion_list.explosion_set_factory = ExplosionSet("explosion_set_factory", weapons_go.transform);
		explosion_list.falling_sound_plane = Sound("falling_sound_plane", weapons_go.transform);
		explosion_list.hit_sounds = new AudioSource[] { Sound("hit_sound_1", weapons_go.transform), Sound("hit_sound_2", weapons_go.transform) };
		// Speed 0 means this emitter's particles have no velocity of their own.
		explosion_list.hit_particle = Emitter("hit_particle", weapons_go.transform, 0);
	}

	// enemy bullets hit the player when they come near it
	static BulletsManager EnemyPool(string name, Transform parent, float speed, float damage)
	{
		// Layer 0 and no gravity: enemy bullets fly straight and live on the default layer.
		// Changing the template's bullet here changes the bullet that the pool holds for every
		// shot.
		BulletsManager pool = Pool(name, parent, 20, speed, 0, false);
		bullet b = pool.bullet_prefab.GetComponent<bullet>();
		// The player layer mask plus a hit radius of 4 makes these bullets hurt the player.
		b.layer_mask = bullet.s_player_layer_mask;
		b.damage = damage;
		b.hit_radius = 4;
		return pool;
	}

	static ParticleEmitter EnemyParticles(string name, Transform parent, float speed, float damage)
	{
		ParticleEmitter emitter = Emitter(name, parent, speed);
		// Energy 5 overrides the emitter's 1.5 s, so at speed 80 a particle can travel up to 400
		// units. Emission is still 0 here, so callers that want a running stream must raise it, as
		// the smoke cloud in Effects does.
		emitter.minEnergy = emitter.maxEnergy = 5;
		particle_damage hurt = emitter.gameObject.AddComponent<particle_damage>();
		hurt.damage = damage;
		return emitter;
	}

	static ExplosionSet ExplosionSet(string name, Transform parent)
	{
		// Each set holds three explosions as children, named for example "explosion_set_tank_air",
		// "explosion_set_tank_ground" and "explosion_set_tank_water".
		ExplosionSet set = Obj(name, parent, Vector3.zero).AddComponent<ExplosionSet>();
		set.explosion_air = Explosion(name + "_air", set.transform);
		set.explosion_ground = Explosion(name + "_ground", set.transform);
		set.explosion_water = Explosion(name + "_water", set.transform);
		return set;
	}

	// an enemy weapon set prefab: its guns aim their "mid", "left" and "right" cannons at the player
	static WeaponSet WeaponSetPrefab(string name)
	{
		// The three guns fire at rates 1, 2 and 0.5. The WeaponSet returned is taken from the
		// object that MakePrefab gives back, not from the local set variable.
		GameObject go = Obj(name, null, Vector3.zero);
		WeaponSet set = go.AddComponent<WeaponSet>();
		set.weapons_default = EnemyGun("weapons_default", go.transform, eBulletType.BULLET_PARTICLER_RED, 1);
		set.weapons_cannon_1 = EnemyGun("weapons_cannon_1", go.transform, eBulletType.BULLET_PARTICLER_RED, 2);
		set.weapons_special_1 = EnemyGun("weapons_special_1", go.transform, eBulletType.BULLET_ROCKET, 0.5f);
		return (WeaponSet) Engine.MakePrefab(go).GetComponent(typeof(WeaponSet));
	}

	static weapons EnemyGun(string name, Transform parent, eBulletType bullet_type, float firerate)
	{
		GameObject go = Obj(name, parent, Vector3.zero);
		weapons gun = go.AddComponent<weapons>();
		gun.bullet_type = bullet_type;
		gun.cannon_firerate = firerate;
		// Every enemy gun gets exactly three cannons: mid at the origin, left at x -3 and right at
		// x +3.
		gun.cannon_list = new Transform[] { Obj("mid", go.transform, Vector3.zero).transform, Obj("left", go.transform, new Vector3(-3, 0, 0)).transform, Obj("right", go.transform, new Vector3(3, 0, 0)).transform };
		return gun;
	}

	// the MainCamera scrolling the level, with a level event ahead that shows an info text
	static Transform MainCamera()
	{
		// Only the widescreen CameraInfo gets a position, (0, 110, -60). camera_normal keeps a
		// default-constructed CameraInfo.
		GameObject go = Obj("Main Camera", null, new Vector3(0, 130, -36));
		go.tag = "MainCamera";
		go.AddComponent<Camera>();
		camera_movement movement = go.AddComponent<camera_movement>();
		movement.camera_normal = new CameraInfo();
		movement.camera_widescreen = new CameraInfo();
		movement.camera_widescreen.pos = new Vector3(0, 110, -60);
		movement.speed = 8f;
		movement.hint_texture = Tex("hint_texture");

		// This event at z 0 seeds trigger_list. Trigger copies the list into a List<Transform>, so
		// MainCamera must run before any Trigger or Event call.
		triggered_events tank_event = Obj("event_tank_lets_roll", null, new Vector3(0, 0, 0)).AddComponent<triggered_events>();
		tank_event.show_info_text_id = TextID.TEXT_TANK_LETS_ROLL;
		movement.trigger_list = new Transform[] { tank_event.transform };
		return go.transform;
	}

	static void Player(GUISkin skin, Transform camera)
	{
		GameObject player_go = Obj("player", null, Vector3.zero);
		player_controller player = player_go.AddComponent<player_controller>();
		// The kinematic body without gravity stays where scripts put it. It still lets the 8x3x8
		// box take part in trigger contacts.
		Rigidbody body = player_go.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		player_go.AddComponent<BoxCollider>().size = new Vector3(8, 3, 8);
		player.lifes_cnt = 3;
		player.max_speed = 200;

		player.player_weapons1 = Obj("player_weapons1", player_go.transform, Vector3.zero);
		Transform weapons_go = GameObject.Find("1_weapons").transform;
		// The pool lives under "1_weapons", not under the player, so the final SetLayer on the
		// player does not reach it. Pool gives its template layer 10 itself.
		BulletsManager gun_bullets = Pool("player_bullets", weapons_go, 60, 150, c_player_layer, false);
		// Guns gun_1 to gun_3 get i + 2 cannons, so 2, 3 and 4 cannons, and all draw on the same
		// 60-bullet pool.
		for (int i = 0; i < 3; i++)
			PlayerGun("gun_" + (i + 1), player.player_weapons1.transform, gun_bullets, i + 2);

		player.player_weapons2 = Obj("player_weapons2", player_go.transform, Vector3.zero);
		// Only the bomb pool uses gravity. Its 10 bombs start at speed 40 and fall.
		BulletsManager bombs = Pool("player_bombs", weapons_go, 10, 40, c_player_layer, true);
		bullet bomb = bombs.bullet_prefab.GetComponent<bullet>();
		bomb.explosion_timer = 1.2f;
		bomb.particle_explosion = BurstPrefab("bomb_explosion_particle");
		bomb.explosion_ground = Explosion("bomb_explosion", weapons_go);
		// The blast radius 35 is set both on the bullet and on the ExplosionVolumetric added
		// below. Changing one without the other gives two different radii.
		bomb.explosion_radius = 35;
		bomb.layer_mask = ~(1 << c_player_layer);
		ExplosionVolumetric blast = bombs.bullet_prefab.AddComponent<ExplosionVolumetric>();
		blast.explosion_radius = 35;
		blast.explosion_damage = 5;
		weapons bomb_gun = PlayerGun("bomb_1", player.player_weapons2.transform, bombs, 1);
		// PlayerGun gives every gun a first-shot delay of 0.2, so the bomb gun overrides it to 0
		// to drop at once. A fire rate of 0.25 is the slowest of the player's guns.
		bomb_gun.cannon_firerate = 0.25f;
		bomb_gun.first_shoot_delay = 0;

		player.player_weapons3 = Obj("player_weapons3", player_go.transform, Vector3.zero);
		// With one cannon, the PlayerGun formula puts it at x 0, z 4. It shares the front guns'
		// bullet pool.
		PlayerGun("gun_back", player.player_weapons3.transform, gun_bullets, 1);

		// Hud must run before the special weapons, because it is what sets player.gui_manager,
		// whose transform parents their icon quads.
		Hud(player, skin);
		Transform quads = player.gui_manager.transform;

		// the special weapons: slow time, homing rockets, the shield, and one of each plane in the lightning slot
		PlayerSpecialWeapon timewarp = SpecialWeapon(player, quads, "timewarp", eSpecialWeaponType.SW_TIMEWARP, eSpecialWeaponType.SW_TIMEWARP);
		// The time scale is 0.5, half speed.
		timewarp.time_scale = 0.5f;
		PlayerSpecialWeapon rockets = SpecialWeapon(player, quads, "rockets", eSpecialWeaponType.SW_ROCKETS, eSpecialWeaponType.SW_ROCKETS);
		rockets.active_time = 2;
		// Launcher(false) gives the rocket gun 2 cannons, fire rate 5, and makes the 12 pooled
		// rockets seek with follow_player 6.
		rockets.fire_weapons = new weapons[] { Launcher("rocket_launcher", rockets.transform, Pool("player_rockets", weapons_go, 12, 60, c_player_layer, false), false) };
		PlayerSpecialWeapon shield = SpecialWeapon(player, quads, "shield", eSpecialWeaponType.SW_SHIELD, eSpecialWeaponType.SW_SHIELD);
		shield.effect_object = Obj("shield_sphere", shield.transform, Vector3.zero);
		shield.effect_object.AddComponent<MeshRenderer>();
		// Only these three go in the list. Lightning, sphere and flamethrower are each handed to
		// one plane model below instead.
		player.special_weapons_list = new PlayerSpecialWeapon[] { timewarp, rockets, shield };

		// The three models sit at the player's origin. Each gets its own material and selection
		// texture but shares the name "plane_hit" for its hit material.
		player.plane_models_list = new PlayerPlaneModel[3];
		for (int i = 0; i < 3; i++)
		{
			PlayerPlaneModel model = Obj("plane_" + i, player_go.transform, Vector3.zero).AddComponent<PlayerPlaneModel>();
			model.shadow = Obj("shadow", model.transform, Vector3.zero).transform;
			model.plane_renderer = model.gameObject.AddComponent<MeshRenderer>();
			model.plane_renderer.sharedMaterial = Mat("plane_" + i);
			model.material_hit = Mat("plane_hit");
			model.selection_texture = Tex("plane_selection_" + i);
			player.plane_models_list[i] = model;
		}
		PlayerSpecialWeapon lightning = SpecialWeapon(player, quads, "lightning", eSpecialWeaponType.SW_LIGHTING, eSpecialWeaponType.SW_LIGHTING);
		// Reparenting keeps the world position. That is the player's origin either way, and the
		// weapon stays inside the player's hierarchy for the final SetLayer.
		lightning.transform.parent = player.plane_models_list[0].transform;
		lightning.active_time = 4;
		lightning.replace_cannon = true;
		lightning.stats_weapon_type = eStatsWeaponType.SWT_LIGHTNING;
		// This pool has 12 bolts at speed 90, each hitting for 3. Launcher(true) then gives the
		// gun 1 cannon, fire rate 6 and seeking strength 8.
		BulletsManager bolts = Pool("player_lightning", weapons_go, 12, 90, c_player_layer, false);
		bullet bolt = bolts.bullet_prefab.GetComponent<bullet>();
		bolt.damage = 3;
		bolt.lighting_bolt = bolts.bullet_prefab.AddComponent<LightingBoltSimple>();
		bolt.lighting_bolt.bolt = Obj("bolt", bolts.bullet_prefab.transform, Vector3.zero).transform;
		lightning.fire_weapons = new weapons[] { Launcher("lightning_gun", lightning.transform, bolts, true) };
		player.plane_models_list[0].player_special_weapon = lightning;
		// The lightning, sphere and flamethrower weapons all use the SW_LIGHTING slot. They
		// therefore share one input name and one key, and the plane chosen decides which one
		// fires. The cast type also sets the icon's u, 100 times its value.
		PlayerSpecialWeapon sphere = SpecialWeapon(player, quads, "sphere", (eSpecialWeaponType) 5, eSpecialWeaponType.SW_LIGHTING);
		sphere.transform.parent = player.plane_models_list[1].transform;
		sphere.effect_object = Obj("damage_sphere", sphere.transform, Vector3.zero);
		// The radius-20 sphere is a trigger, so it reports overlaps without blocking anything.
		// trigger_damage's mask leaves out the player layer.
		sphere.effect_object.AddComponent<SphereCollider>().radius = 20;
		sphere.effect_object.GetComponent<SphereCollider>().isTrigger = true;
		trigger_damage sphere_damage = sphere.effect_object.AddComponent<trigger_damage>();
		sphere_damage.damage = 5;
		sphere_damage.layer_mask = ~(1 << c_player_layer);
		player.plane_models_list[1].player_special_weapon = sphere;
		PlayerSpecialWeapon flamethrower = SpecialWeapon(player, quads, "flamethrower", (eSpecialWeaponType) 4, eSpecialWeaponType.SW_LIGHTING);
		flamethrower.transform.parent = player.plane_models_list[2].transform;
		flamethrower.replace_cannon = true;
		// At speed 60, with energy 0.8 set below, the flames reach about 48 units. useWorldSpace
		// off makes them move with the plane, and they emit 30 per second from the start.
		ParticleEmitter flames = Emitter("flames", flamethrower.transform, 60);
		flames.minEmission = flames.maxEmission = 30;
		flames.minEnergy = flames.maxEnergy = 0.8f;
		flames.useWorldSpace = false;
		flames.emit = true;
		WorldParticleCollider flame_collider = flames.gameObject.AddComponent<WorldParticleCollider>();
		flame_collider.sendCollisionMessage = true;
		// The same mask as the other player shots: the flames hit every layer except the player's
		// own.
		flame_collider.collidesWith = ~(1 << c_player_layer);
		flames.gameObject.AddComponent<particle_damage_SwFlamethrower>().damage = 1;
		flamethrower.effect_object = flames.gameObject;
		player.plane_models_list[2].player_special_weapon = flamethrower;

		// the wing planes and the turret that upgrades bring
		player.side_plane_left = SidePlane("side_plane_left");
		// The side planes are root objects, not children of the player. SidePlane sets their layer
		// itself, and the two shield effects are added as their children here.
		player.side_plane_right = SidePlane("side_plane_right");
		shield.side_plane_effects = new GameObject[] { Obj("shield_left", player.side_plane_left.transform, Vector3.zero), Obj("shield_right", player.side_plane_right.transform, Vector3.zero) };
		// The turret sits 2 up and 2 back on the player. It aims at every enemy kind and fires
		// from the shared front-gun pool through a cannon 3 ahead of its mesh.
		player.turret_player = Obj("turret_player", player_go.transform, new Vector3(0, 2, -2));
		turret_controller player_turret = player.turret_player.AddComponent<turret_controller>();
		player_turret.target_enemy_type = eActiveEnemyType.AET_ENEMY_ALL;
		player_turret.turret_mesh = Obj("turret_player_mesh", player.turret_player.transform, Vector3.zero).transform;
		weapons turret_gun = player.turret_player.AddComponent<weapons>();
		turret_gun.bullet_canon_mng = gun_bullets;
		turret_gun.cannon_list = new Transform[] { Obj("turret_player_cannon", player_turret.turret_mesh, new Vector3(0, 0, 3)).transform };

		// This runs after every child of the player exists. That includes the reparented plane
		// weapons, the sphere's trigger and the turret, so all of them end up on layer 10.
		SetLayer(player_go, c_player_layer);

		PauseMenu(player, skin);

		gui_plane_selection selection = Obj("plane_selection", null, Vector3.zero).AddComponent<gui_plane_selection>();
		selection.mySkin = skin;
		selection.planes_root_trans = Obj("planes_root", selection.transform, Vector3.zero).transform;
	}

	static PlayerSpecialWeapon SpecialWeapon(player_controller player, Transform quads, string name, eSpecialWeaponType type, eSpecialWeaponType slot)
	{
		// Each weapon is a child of the player named "sw_" plus its name. The same string is used
		// as its game state name.
		PlayerSpecialWeapon sw = Obj("sw_" + name, player.transform, Vector3.zero).AddComponent<PlayerSpecialWeapon>();
		sw.weapon_type = type;
		sw.weapon_slot = slot;
		sw.game_state_name = "sw_" + name;
		sw.upgrade = 2;
		// The input name and key follow the slot. A slot value of 0 gives "Special 1" on
		// KeyCode.Alpha1, and 1 gives "Special 2" on Alpha2. Weapons sharing a slot overwrite the
		// same entry with the same key.
		sw.input_name = "Special " + ((int) slot + 1);
		Input.s_buttons[sw.input_name] = KeyCode.Alpha1 + (int) slot;
		// The three quads share atlas column 100*type. The icon uses v 380 and the active icon v
		// 760, both 100x100. The 40x40 counter at (0, 524) is the same for every weapon.
		sw.gui_quad_icon = Quad("gui_sw_" + name, quads, 0, 0, 100, 100, 100 * (int) type, 380);
		sw.gui_quad_counter = Quad("gui_sw_" + name + "_counter", quads, 0, 0, 40, 40, 0, 524);
		sw.gui_quad_active_icon = Quad("gui_sw_" + name + "_active", quads, 0, 0, 100, 100, 100 * (int) type, 760);
		return sw;
	}

	// a player gun that fires when a special weapon runs; its bullets seek enemies
	static weapons Launcher(string name, Transform parent, BulletsManager pool, bool lightning)
	{
		// The flag chooses between two fixed presets: lightning gets 1 cannon, rate 6 and seeking
		// 8; otherwise 2 cannons, rate 5 and seeking 6. The mask edit applies to the pool's
		// template bullet, so it covers every bullet of that pool.
		weapons gun = PlayerGun(name, parent, pool, lightning ? 1 : 2);
		gun.cannon_firerate = lightning ? 6 : 5;
		gun.first_shoot_delay = 0;
		bullet b = pool.bullet_prefab.GetComponent<bullet>();
		b.follow_player = lightning ? 8 : 6;
		b.layer_mask = ~(1 << c_player_layer);
		return gun;
	}

	static SidePlane SidePlane(string name)
	{
		SidePlane plane = Obj(name, null, Vector3.zero).AddComponent<SidePlane>();
		plane.shadow = Obj(name + "_shadow", plane.transform, Vector3.zero).transform;
		plane.explosion_destroyed = Explosion(name + "_explosion", plane.transform);
		// The wing guns get no bullet pool and fire the blue particle type instead. Their 1 and 2
		// cannons follow the PlayerGun spacing.
		plane.weapons_list = new weapons[] { PlayerGun(name + "_gun_1", plane.transform, null, 1), PlayerGun(name + "_gun_2", plane.transform, null, 2) };
		foreach (weapons gun in plane.weapons_list)
			gun.bullet_type = eBulletType.BULLET_PARTICLER_BLUE;
		SetLayer(plane.gameObject, c_player_layer);
		return plane;
	}

	static weapons PlayerGun(string name, Transform parent, BulletsManager pool, int cannons)
	{
		GameObject go = Obj(name, parent, Vector3.zero);
		weapons gun = go.AddComponent<weapons>();
		gun.bullet_canon_mng = pool;
		gun.cannon_list = new Transform[cannons];
		for (int i = 0; i < cannons; i++)
			gun.cannon_list[i] = Obj("cannon_" + i, go.transform, new Vector3(3 * i - 1.5f * (cannons - 1), 0, 4)).transform;
		gun.first_shoot_delay = 0.2f;
		return gun;
	}

	// the HUD: quads laid out in the 768x1024 view of the HUD camera, GUI texts and textures, the joystick
	static void Hud(player_controller player, GUISkin skin)
	{
		// Orthographic size 512 makes the view 1024 units tall. Centring it at (384, -512) frames
		// x 0 to 768 and y -1024 to 0 when the screen aspect is 3:4.
		GameObject camera_go = Obj("gui_camera", null, new Vector3(384, -512, -10));
		Camera gui_camera = camera_go.AddComponent<Camera>();
		gui_camera.orthographic = true;
		gui_camera.orthographicSize = 512;
		camera_go.AddComponent<GUIManager>().gui_camera = gui_camera;

		GameObject quads_go = Obj("gui_quads", null, Vector3.zero);
		quads_go.AddComponent<MeshRenderer>().sharedMaterial = Mat("gui_atlas");
		player.gui_manager = quads_go.AddComponent<GUIQuadMgr>();
		Transform quads = quads_go.transform;
		// The five backgrounds tile the HUD width if location is a quad's centre. x 64 with width
		// 128 spans 0 to 128, and x 704 with width 128 ends at 768. Their u values 0, 128, 256,
		// 512 and 640 step by the same widths in the atlas.
		player.gui_background_1 = Quad("gui_background_1", quads, 64, 70, 128, 140, 0, 0);
		player.gui_background_2 = Quad("gui_background_2", quads, 192, 70, 128, 140, 128, 0);
		player.gui_background_3 = Quad("gui_background_3", quads, 384, 70, 256, 140, 256, 0);
		player.gui_background_4 = Quad("gui_background_4", quads, 576, 70, 128, 140, 512, 0);
		player.gui_background_5 = Quad("gui_background_5", quads, 704, 70, 128, 140, 640, 0);
		// The health bar is created with width 0.
		player.gui_health_bar = Quad("gui_health_bar", quads, 445, 76, 0, 24, 0, 160);
		player.gui_bomb_reload_bar = Quad("gui_bomb_reload_bar", quads, 621.5f, 75, 133, 24, 0, 200);
		player.gui_bomb_reload_bar_dark = Quad("gui_bomb_reload_bar_dark", quads, 621.5f, 75, 133, 24, 0, 240);
		player.gui_bomb_btn = Quad("gui_bomb_btn", quads, 55, 859, 100, 100, 0, 280);
		player.gui_lifes = Quad("gui_lifes", quads, 710, 110, 40, 40, 0, 484);
		// Both reload bars start hidden; only the bomb button is shown.
		player.gui_bomb_reload_bar.visible = false;
		player.gui_bomb_reload_bar_dark.visible = false;

		Joystick_2 joystick = Obj("joystick", quads, Vector3.zero).AddComponent<Joystick_2>();
		// The 200 pad and 80 stick share the centre (384, 700), so the stick starts in the middle
		// of the pad.
		joystick.gui_pad = Quad("gui_joystick_pad", joystick.transform, 384, 700, 200, 200, 400, 600);
		joystick.gui_stick = Quad("gui_joystick_stick", joystick.transform, 384, 700, 80, 80, 600, 600);
		player.joystick_scr = joystick;

		Transform hud = Obj("hud", null, Vector3.zero).transform;
		player.gui_score_coins = Text("gui_score_coins", hud, 0.25f, 0.97f);
		player.gui_score = Text("gui_score", hud, 0.1f, 0.97f);
		player.gui_coins = Text("gui_coins", hud, 0.8f, 0.97f);
		player.gui_fps = Text("gui_fps", hud, 0.02f, 0.05f);
		player.gui_info_text = Text("gui_info_text", hud, 0.5f, 0.6f);
		player.gui_info_text.anchor = TextAnchor.MiddleCenter;
		// The inset (-160, -30, 320, 60) centres a 320x60 texture on the info text's point.
		player.gui_info_texture = GuiTex("gui_info_texture", hud, 0.5f, 0.6f, new Rect(-160, -30, 320, 60));
		player.gui_info_icon = GuiTex("gui_info_icon", hud, 0.15f, 0.6f, new Rect(-24, -24, 48, 48));
		player.gui_pause_texture = GuiTex("gui_pause_texture", hud, 1, 1, new Rect(-48, -48, 48, 48));
		// Anchored at the top corners, these 100x140 panels hang down from the top edge on each
		// side.
		player.gui_background_wide_left = GuiTex("gui_background_wide_left", hud, 0, 1, new Rect(0, -140, 100, 140));
		player.gui_background_wide_right = GuiTex("gui_background_wide_right", hud, 1, 1, new Rect(-100, -140, 100, 140));
	}

	// the pause menu and the level's start screen, with the in-game settings
	static void PauseMenu(player_controller player, GUISkin skin)
	{
		GameObject menu = Obj("pause_menu", null, Vector3.zero);
		// The pause menu and its settings share one object, and that object is what the player
		// holds as gui_pause_menu.
		gui_pause_menu pause = menu.AddComponent<gui_pause_menu>();
		pause.mySkin = skin;
		pause.pause_sound = Sound("pause_sound", menu.transform);
		gui_settings settings = menu.AddComponent<gui_settings>();
		settings.in_game = true;
		settings.buttons_layout_list = Levels.Textures("buttons_layout", 5);
		// Fill only fills fields that are still empty, so the layout textures set on the line
		// above are kept.
		Levels.Fill(settings, skin);
		player.gui_pause_menu = menu;
	}

	// a path through points, each node facing the next
	static Spline Path(string name, float duration, params Vector3[] points)
	{
		// The spline starts at the first point. Each node is first placed at the spline's origin
		// and then moved to its point in world space.
		Spline spline = Obj(name, null, points[0]).AddComponent<Spline>();
		spline.Duration = duration;
		for (int i = 0; i < points.Length; i++)
		{
			// A node faces the next point, and the last node keeps the direction of the final
			// segment. At least two points are needed: with one point, points[i - 1] reads index
			// -1 and throws.
			Vector3 dir = i + 1 < points.Length ? points[i + 1] - points[i] : points[i] - points[i - 1];
			Transform node = Obj(name + "_node_" + i, spline.transform, Vector3.zero).transform;
			node.position = points[i];
			node.rotation = Quaternion.LookRotation(dir);
		}
		return spline;
	}

	// a path of the MainCamera, looking down as the scrolling camera does
	static Spline CameraPath(string name, float duration, params Vector3[] points)
	{
		Spline path = Path(name, duration, points);
		// Iterating a Transform visits only direct children, which here are exactly the nodes.
		// Each is turned to a fixed 55-degree downward tilt in place of its path direction.
		foreach (Transform node in path.transform)
			node.rotation = Quaternion.Euler(55, 0, 0);
		return path;
	}

	static destroyable Destroyable(GameObject go, float health, eExplosionSetType explosion_type)
	{
		// Every destroyable gets its own material named after the object, plus a fresh material
		// named "hit" for the flash. Callers must not add a second MeshRenderer to the same
		// object.
		destroyable d = go.AddComponent<destroyable>();
		d.health = health;
		d.explosion_type = explosion_type;
		d.mesh_renderer = go.AddComponent<MeshRenderer>();
		d.mesh_renderer.sharedMaterial = Mat(go.name);
		d.material_hit = Mat("hit");
		return d;
	}

	// a hit box on the player's flight plane, where the camera sees a target above or below it
	static void CameraCollider(GameObject target, Vector3 size)
	{
		GameObject proxy = Obj("camera_collider", target.transform, Vector3.zero);
		proxy.AddComponent<camera_collider>();
		// The box is a trigger, so it is found by overlap and never pushes anything.
		BoxCollider box = proxy.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = true;
	}

	// an enemy prefab of the pools: EnemyInfo on the root, the logic on its child
	static EnemyInfo EnemyPrefab(string name, bool plane, float health)
	{
		// The root starts at z -1000, far behind the camera's start at z -36. The manager, the
		// wave and the destroyable all refer to the child body, not the root.
		GameObject root = Obj(name, null, new Vector3(0, 0, -1000));
		EnemyInfo info = root.AddComponent<EnemyInfo>();
		GameObject body = Obj(name + "_body", root.transform, Vector3.zero);
		info.child_obj = body;
		ai_controller_spline ai = body.AddComponent<ai_controller_spline>();
		ai.explosion_set_type = plane ? eExplosionSetType.EXPLOSION_SET_PLANE : eExplosionSetType.EXPLOSION_SET_TANK;
		ai.particle_explosion = BurstPrefab(name + "_explosion");
		ai.falling_particle = BurstPrefab(name + "_smoke");
		ai.shadow = Obj(name + "_shadow", body.transform, Vector3.zero).transform;
		ai.shadow_offset = new Vector3(0, -40, 0);
		// The destroyable's own explosion type is NONE, while the spline AI carries the plane or
		// tank set.
		destroyable d = Destroyable(body, health, eExplosionSetType.EXPLOSION_SET_NONE);
		d.is_plane = plane;
		d.physical_self = plane;
		d.physic_use_speed = plane;
		d.on_spawned_destroyed = true;
		d.take_player_health = 20;
		WeaponsDef def = body.AddComponent<WeaponsDef>();
		def.cannon_mid = Obj("cannon_mid", body.transform, new Vector3(0, 0, 4)).transform;
		def.cannon_left = Obj("cannon_left", body.transform, new Vector3(-3, 0, 2)).transform;
		def.cannon_right = Obj("cannon_right", body.transform, new Vector3(3, 0, 2)).transform;
		// Only tanks are destroyed when they reach the camera. Planes instead get an Animation and
		// a 10x4x8 trigger box, and tanks get a camera collider.
		body.AddComponent<SplineControllerEx>().DestroyAtCamera = !plane;
		if (plane)
		{
			body.AddComponent<Animation>();
			BoxCollider box = body.AddComponent<BoxCollider>();
			box.size = new Vector3(10, 4, 8);
			box.isTrigger = true;
		}
		else
			CameraCollider(body, new Vector3(10, 4, 10));
		return info;
	}

	static EnemyManager Manager(EnemyInfo prefab, int count, eEnemyType enemy_type)
	{
		// The manager is named after the prefab, for example "enemy_plane_manager". It holds count
		// enemies of the given kind.
		EnemyManager manager = Obj(prefab.name + "_manager", null, Vector3.zero).AddComponent<EnemyManager>();
		manager.enemy_prefab = prefab;
		manager.enemy_cnt = count;
		manager.enemy_type = enemy_type;
		return manager;
	}

	// an attack wave, set off when the camera reaches z; its first child marks where the attackers appear
	static attack_spline Wave(string name, float z, EnemyInfo prefab, int count, Vector3 marker)
	{
		attack_spline wave = Obj(name, null, new Vector3(0, 0, z)).AddComponent<attack_spline>();
		// This reads the SplineControllerEx that EnemyPrefab put on the body, so the prefab passed
		// here must come from EnemyPrefab.
		wave.attacker = prefab.child_obj.GetComponent<SplineControllerEx>();
		wave.attacker_count = count;
		wave.spawn_delay = 0.7f;
		wave.shoots_cnt = 1;
		wave.shoots_firerate = 2;
		wave.shoot_delay = 1;
		// The marker is placed in world space after parenting, so its point does not depend on the
		// wave's own z.
		Obj(name + "_marker", wave.transform, Vector3.zero).transform.position = marker;
		return wave;
	}

	// waves of planes on a path, tanks placed on the ground, a plane following the camera and a dogfighter;
	// houses and trees, a turret that fires while the camera flies its path, the bonuses that kills leave
	static void Enemies(camera_movement movement)
	{
		// Planes have health 3 and a manager of 6; tanks have health 4 and a manager of 2. All the
		// waves below draw on these two prefabs.
		EnemyInfo plane = EnemyPrefab("enemy_plane", true, 3);
		Manager(plane, 6, eEnemyType.ET_U2);
		EnemyInfo tank = EnemyPrefab("enemy_tank", false, 4);
		Manager(tank, 2, eEnemyType.ET_S);

		attack_spline wave_path = Wave("wave_path", 20, plane, 3, new Vector3(0, 0, 290));
		// The five points sweep from z 290 back to 90 while curving out to x -130, over a duration
		// of 8.
		wave_path.SplineParent = Path("spline_wave_path", 8, new Vector3(0, 0, 290), new Vector3(30, 0, 210), new Vector3(0, 0, 150), new Vector3(-40, 0, 110), new Vector3(-130, 0, 90));

		attack_spline wave_static = Wave("wave_static", 60, tank, 2, new Vector3(-30, -40, 220));
		// A shift of 60 on x puts the two tanks at x -30 and 30 on the ground height -40, each
		// firing 3 shots.
		wave_static.pos_shift = new Vector3(60, 0, 0);
		wave_static.shoots_cnt = 3;

		attack_spline wave_follow = Wave("wave_follow", 100, plane, 1, new Vector3(0, 0, 260));
		wave_follow.follow_camera = Obj("follow_camera", wave_follow.transform, Vector3.zero).AddComponent<FollowCamera>();
		wave_follow.follow_camera.follow_camera_dist = 120;
		wave_follow.follow_camera.follow_camera_stay_time = 5;
		wave_follow.follow_camera.follow_lerp_time = 2;
		wave_follow.anim_clip = new AnimationClip();
		wave_follow.anim_clip.name = "weave";
		// The clip moves the attacker's local x from -20 to 20 and back over 2 seconds.
		wave_follow.anim_clip.SetCurve("", typeof(Transform), "m_LocalPosition.x", new AnimationCurve(new Keyframe(0, -20), new Keyframe(1, 20), new Keyframe(2, -20)));

		attack_spline wave_dogfight = Wave("wave_dogfight", 140, plane, 1, new Vector3(60, 0, 330));
		wave_dogfight.dog_fight_type = eDogFightType.DFT_AIRPLANE;
		wave_dogfight.dog_fight_time = 15;
		wave_dogfight.rotate_to_player = true;

		DestroyableTemplatesList templates = Obj("destroyable_templates", null, Vector3.zero).AddComponent<DestroyableTemplatesList>();
		templates.destroyable_list = new DestroyableTemplateInfo[] { Template("house", ExplosionVolumetric.s_house_layer), Template("tree", ExplosionVolumetric.s_burnable_layer) };
		// i % 2 alternates house and tree. The four pieces go at x -40, -15, 10 and 35, with z
		// 150, 180, 210 and 240.
		for (int i = 0; i < 4; i++)
			Scenery(templates.destroyable_list[i % 2], new Vector3(-40 + 25 * i, -40, 150 + 30 * i));

		GameObject ground = Obj("ground", null, new Vector3(0, -42, 500));
		// The 2-unit-thick box centred at y -42 has its top at y -41, just under the ground
		// objects placed at -40.
		ground.AddComponent<BoxCollider>().size = new Vector3(2000, 2, 2000);

		Turret(new Vector3(30, -40, 330));
		Spline camera_path = CameraPath("spline_camera", 8, new Vector3(0, 130, 200), new Vector3(40, 110, 240), new Vector3(60, 100, 280), new Vector3(0, 130, 320));
		// The camera's own spline controller is told not to destroy the camera when a path ends.
		// The event at z 200 below hands it the four-point path.
		movement.gameObject.AddComponent<SplineControllerEx>().DestroyAtEnd = false;
		triggered_events camera_event = Obj("event_camera_path", null, new Vector3(0, 0, 200)).AddComponent<triggered_events>();
		camera_event.spline_parent = camera_path;
		camera_event.spline_main_camera = true;

		// Each Trigger call re-sorts the list. After this loop the order is z 0, 20, 60, 100, 140
		// and 200.
		foreach (Component trigger in new Component[] { wave_path, wave_static, wave_follow, wave_dogfight, camera_event })
			Trigger(movement, trigger.transform);

		Obj("world_clipper", null, Vector3.zero).AddComponent<WorldClipper>();

		// Only the follow and dogfight waves are reused in survival play.
		GameplaySurvival survival = Obj("survival", null, Vector3.zero).AddComponent<GameplaySurvival>();
		survival.attack_list = new attack_spline[] { wave_follow, wave_dogfight };
		wave_dogfight.survival_delay_cnt = 1;
	}

	// the bonuses that kills leave, the in-level shop, the glows of the lamps
	static void ShopAndBonuses(camera_movement movement, GUISkin skin)
	{
		BonusManager bonuses = Obj("bonus_manager", null, new Vector3(0, 0, 900)).AddComponent<BonusManager>();
		bonuses.health_cnt = 2;
		bonuses.life_cnt = 1;
		bonuses.weapon_cnt = 2;
		bonuses.coins_cnt = 1000;
		// The chained assignment gives each of the four special weapon bonuses a count of 1.
		bonuses.sw_rockets_cnt = bonuses.sw_timewarp_cnt = bonuses.sw_lighting_cnt = bonuses.sw_shield_cnt = 1;
		bonuses.ground_coins_cnt = 400;
		ParticleEmitter bonus_emitter = Emitter("bonus_particler", null, 0);
		BonusParticler particler = bonus_emitter.gameObject.AddComponent<BonusParticler>();
		particler.sound_pick = Sound("bonus_sound", particler.transform);
		// There is one child emitter per array slot, each at the particler's origin and silent
		// until raised.
		particler.particle_pick_up = new ParticleEmitter[22];
		for (int i = 0; i < particler.particle_pick_up.Length; i++)
			particler.particle_pick_up[i] = Emitter("bonus_pick_up_" + i, particler.transform, 0);

		gui_shop shop = Obj("shop", null, Vector3.zero).AddComponent<gui_shop>();
		shop.shop_icons = Levels.Textures("shop_icon", 11);
		Levels.Fill(shop, skin);
		GameObject shop_go = Obj("shop_trigger", null, Vector3.zero);
		shop_go.AddComponent<shop_trigger>();
		BoxCollider shop_box = shop_go.AddComponent<BoxCollider>();
		shop_box.size = new Vector3(60, 10, 10);
		shop_box.isTrigger = true;
		// The shop's trigger box starts inactive. The event at z 340 activates it.
		shop_go.active = false;
		triggered_events shop_event = Obj("event_shop", null, new Vector3(0, 0, 340)).AddComponent<triggered_events>();
		shop_event.activate_objects = new GameObject[] { shop_go };

		ParticleEmitter corona_emitter = Emitter("corona_particler", null, 0);
		// The corona emitter itself is disabled. Each lamp's corona_type, 0 or 1, indexes the two
		// colours and sizes: yellow size 8 or red size 5.
		corona_emitter.enabled = false;
		CoronaParticler coronas = corona_emitter.gameObject.AddComponent<CoronaParticler>();
		coronas.corona_colors = new Color[] { Color.yellow, Color.red };
		coronas.corona_sizes = new float[] { 8, 5 };
		WorldClipper clipper = GameObject.Find("world_clipper").GetComponent<WorldClipper>();
		clipper.renderer_list_check_in = new MyRendererInfo[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject lamp = Obj("lamp_" + i, null, new Vector3(-60 + 120 * i, -35, 420 + 20 * i));
			lamp.AddComponent<MeshRenderer>();
			lamp.AddComponent<CoronaActivator>().corona_type = i;
			clipper.renderer_list_check_in[i] = new MyRendererInfo();
			clipper.renderer_list_check_in[i].m_object = lamp;
			// Each lamp has a z window of 20 around it: lamp 0 at z 420 covers 410 to 430, and
			// lamp 1 at 440 covers 430 to 450.
			clipper.renderer_list_check_in[i].m_min_z = lamp.transform.position.z - 10;
			clipper.renderer_list_check_in[i].m_max_z = lamp.transform.position.z + 10;
		}
		// Both clipper lists are the same array object, so a change to one entry shows in both.
		clipper.renderer_list_check_out = clipper.renderer_list_check_in;

		Trigger(movement, shop_event.transform);
	}

	// an intact object and its wreck
	static DestroyableTemplateInfo Template(string name, int layer)
	{
		DestroyableTemplateInfo info = new DestroyableTemplateInfo();
		info.normal_object = Obj(name, null, Vector3.zero);
		// The intact object gets the caller's layer and a 12x10x12 box. ExplosionVolumetric
		// compares that layer, and so does the wreck branch below.
		info.normal_object.AddComponent<BoxCollider>().size = new Vector3(12, 10, 12);
		info.normal_object.AddComponent<MeshRenderer>();
		info.normal_object.layer = layer;
		info.destroyed_object = Obj(name + "_wreck", null, Vector3.zero);
		// Each branch gives the wreck exactly one MeshRenderer. A burnable wreck gets it through
		// Destroyable with health 1 and a 2-second alpha fade.
		if (layer == ExplosionVolumetric.s_burnable_layer)
		{
			destroyable burning = Destroyable(info.destroyed_object, 1, eExplosionSetType.EXPLOSION_SET_NONE);
			burning.alpha_decline_time = 2;
			burning.alpha_decline_tree = true;
		}
		else
			info.destroyed_object.AddComponent<MeshRenderer>();
		info.create_instance = true;
		// What MakePrefab returns is not kept. The template keeps the two scene objects it was
		// given.
		Engine.MakePrefab(info.normal_object);
		Engine.MakePrefab(info.destroyed_object);
		return info;
	}

	// a house or a tree from its template, its wreck waiting hidden beside it
	static void Scenery(DestroyableTemplateInfo template, Vector3 pos)
	{
		// Object here is UnityEngine.Object, since System is not imported in this file. Both
		// copies appear at the same spot, and the wreck waits inactive, linked from the intact
		// copy.
		GameObject intact = (GameObject) Object.Instantiate(template.normal_object, pos, Quaternion.identity);
		GameObject wreck = (GameObject) Object.Instantiate(template.destroyed_object, pos, Quaternion.identity);
		wreck.active = false;
		intact.AddComponent<ObjectReference>().object_reference = wreck;
	}

	// a gun turret on the ground
	static void Turret(Vector3 pos)
	{
		GameObject go = Obj("turret", null, pos);
		go.transform.position = pos;
		// The turret has health 5 and uses the tank explosions. It fires flak once per unit of
		// fire rate from a cannon 4 ahead of a mesh raised 3.
		destroyable d = Destroyable(go, 5, eExplosionSetType.EXPLOSION_SET_TANK);
		d.enemy_type = eEnemyType.ET_TURRET;
		turret_controller turret = go.AddComponent<turret_controller>();
		turret.turret_mesh = Obj("turret_mesh", go.transform, new Vector3(0, 3, 0)).transform;
		turret.particle_explosion = BurstPrefab("turret_explosion");
		weapons gun = go.AddComponent<weapons>();
		gun.bullet_type = eBulletType.BULLET_FLAK;
		gun.cannon_firerate = 1;
		gun.cannon_list = new Transform[] { Obj("turret_cannon", turret.turret_mesh, new Vector3(0, 0, 4)).transform };
		CameraCollider(go, new Vector3(10, 4, 10));
	}

	// the checkpoints, the level event that wins the mission, the game-over and victory screens, the achievements
	static void LevelEnd(camera_movement movement, GUISkin skin)
	{
		GameObject checkpoint_mid = Obj("checkpoint_mid", null, new Vector3(0, 0, 420));
		checkpoint_mid.AddComponent<checkpoint>();
		GameObject checkpoint_end = Obj("checkpoint_end", null, new Vector3(0, 0, 1500));
		// The end checkpoint at z 1500 is the only one marked as the level end. Both checkpoints
		// go into the camera's trigger list.
		checkpoint_end.AddComponent<checkpoint>().level_end = true;
		Trigger(movement, checkpoint_mid.transform);
		Trigger(movement, checkpoint_end.transform);

		Obj("game_over", null, Vector3.zero).AddComponent<gui_game_over>().mySkin = skin;
		Obj("victory", null, Vector3.zero).AddComponent<gui_victory>().mySkin = skin;
		Levels.Fill(Obj("achievements", null, Vector3.zero).AddComponent<Achievements>(), skin);
	}

	// camera_movement expects its triggers in the order the camera meets them
	static void Trigger(camera_movement movement, Transform trigger)
	{
		// The List constructor needs a non-null trigger_list, which MainCamera provides. List.Sort
		// is not stable, so triggers at the same z, such as the three at 470, may end up in any
		// order among themselves.
		System.Collections.Generic.List<Transform> triggers = new System.Collections.Generic.List<Transform>(movement.trigger_list);
		triggers.Add(trigger);
		triggers.Sort((a, b) => a.position.z.CompareTo(b.position.z));
		movement.trigger_list = triggers.ToArray();
	}

	// a level event on the camera's path that sends a message to an object
	static triggered_events Event(camera_movement movement, string name, float z, GameObject target, string message)
	{
		triggered_events e = Obj(name, null, new Vector3(0, 0, z)).AddComponent<triggered_events>();
		e.send_message_object = target;
		// A null message is stored as an empty string. The boss wait event passes null for both
		// the message and its target.
		e.send_message_string = message ?? string.Empty;
		Trigger(movement, e.transform);
		return e;
	}

	// a counter the part tells when it is destroyed, running an event that sends the message to the target
	static triggered_events OnDestroyedSend(destroyable part, GameObject target, string message)
	{
		// The counter sits at the part's position and is named after it, for example
		// "airship_CanonLeft_destroyed". A destroyed count of 1 means the first report runs the
		// event.
		GameObject counter = Obj(part.name + "_destroyed", null, part.transform.position);
		part.notify_destroyed_counter = counter.AddComponent<destroyed_counter2>();
		part.notify_destroyed_counter.destroyed_count = 1;
		part.notify_destroyed_counter.run_events = true;
		triggered_events e = counter.AddComponent<triggered_events>();
		e.send_message_object = target;
		e.send_message_string = message;
		// The event is returned so that callers can add camera actions to it, as the boss leave
		// event does.
		return e;
	}

	static void Set(Component c, string field, object value)
	{
		// The field is found by name at run time, so boss_pyramid and boss_tesla can be filled
		// through one Component. A missing field makes GetField return null, and the call throws.
		// A value whose type does not match the field also throws.
		c.GetType().GetField(field).SetValue(c, value);
	}

	// a boss part the player's bullets can hit
	static destroyable Part(string name, Transform parent, Vector3 pos, float health)
	{
		GameObject go = Obj(name, parent, pos);
		destroyable d = Destroyable(go, health, eExplosionSetType.EXPLOSION_SET_PLANE);
		// A part is deactivated when destroyed and hit through a 10x6x10 trigger box. It uses the
		// plane explosions.
		d.deactivate_on_destroy = true;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(10, 6, 10);
		box.isTrigger = true;
		return d;
	}

	static weapons EnemyWeapon(GameObject go, eBulletType type, float firerate)
	{
		weapons gun = go.AddComponent<weapons>();
		gun.bullet_type = type;
		gun.cannon_firerate = firerate;
		// The object itself is the only cannon, so the gun fires from the object's own position.
		gun.cannon_list = new Transform[] { go.transform };
		return gun;
	}

	// the bosses: the pyramid (tesla in the other missions) with its turrets and spheres, the airship that ends the
	// mission, a U-boat, a Panzerjager crushing a house, a bridge destroyed part by part
	static void Bosses(camera_movement movement)
	{
		GameObject player = GameObject.Find("player");

		GameObject pyramid_go = Obj("pyramid", null, new Vector3(0, -40, 660));
		// Only the "egypt" missions get boss_pyramid. Both boss types receive the same fields
		// through Set below.
		Component boss = pyramid_go.AddComponent(GameObject.Find("globals").GetComponent<globals>().gizmo_dir == "egypt" ? typeof(boss_pyramid) : typeof(boss_tesla));
		destroyable[] turrets = new destroyable[4];
		turret_controller[] controllers = new turret_controller[4];
		for (int i = 0; i < 4; i++)
		{
			// Four turrets stand in a row at local x -30, -10, 10 and 30, 20 in front of the
			// pyramid, each with health 4.
			turrets[i] = Destroyable(Obj("pyramid_turret_" + i, pyramid_go.transform, new Vector3(-30 + 20 * i, 0, -20)), 4, eExplosionSetType.EXPLOSION_SET_TANK);
			turrets[i].gameObject.AddComponent<ai_controller_spline>().keep_active_on_destroy = true;
			// the turret's head aims and fires; the boss switches it off while the sphere fights
			GameObject head = Obj("pyramid_turret_head_" + i, turrets[i].transform, Vector3.zero);
			controllers[i] = head.AddComponent<turret_controller>();
			controllers[i].turret_mesh = head.transform;
			controllers[i].enabled = false;
			EnemyWeapon(head, eBulletType.BULLET_FLAK, 1);
			CameraCollider(turrets[i].gameObject, new Vector3(15, 4, 10));
			OnDestroyedSend(turrets[i], pyramid_go, "OnTurretDestroyed");
			// Each turret and everything under it starts inactive. Its destroyed counter, a
			// separate root object, stays active.
			turrets[i].gameObject.SetActiveRecursively(false);
		}
		GameObject mover = Obj("pyramid_sphere_mover", pyramid_go.transform, Vector3.zero);
		mover.AddComponent<position_shift>().pos_shift = new Vector3(0, 3, 0);
		mover.GetComponent<position_shift>().enabled = false;
		GameObject sphere = Obj("pyramid_sphere", mover.transform, new Vector3(0, 5, 0));
		// Health 1000 and is_vulnerable off mean the sphere does not fall to ordinary fire. Damage
		// it takes is passed on to the pyramid's boss script, and it leaves a boss bonus.
		destroyable sphere_d = Destroyable(sphere, 1000, eExplosionSetType.EXPLOSION_SET_FACTORY);
		sphere_d.reflect_damage_list = new GameObject[] { pyramid_go };
		sphere_d.is_vulnerable = false;
		sphere_d.bonus_type = eBonusType.BONUS_BOSS_10;
		sphere.AddComponent<ai_controller_spline>().keep_active_on_destroy = true;
		CameraCollider(sphere, new Vector3(12, 4, 12));
		weapons sphere_gun = EnemyWeapon(Obj("pyramid_sphere_gun", sphere.transform, Vector3.zero), eBulletType.BULLET_PARTICLER_RED, 2);
		GameObject trail = Emitter("pyramid_lightning_trail", pyramid_go.transform, 0).gameObject;
		Set(boss, "turret_list", turrets);
		Set(boss, "turret_controller_list", controllers);
		Set(boss, "sphere_list", new GameObject[] { mover });
		Set(boss, "sphere_move_list", new GameObject[] { mover });
		Set(boss, "sphere_detroyable", sphere_d);
		Set(boss, "sphere_weapon", sphere_gun);
		Set(boss, "lighting_trail", trail);
		// The value types must match the boss fields: 60f goes to a float, and 2 to an int.
		Set(boss, "total_health", 60f);
		Set(boss, "health_parts_all_cnt", 2);
		// The sphere's mover and the lightning trail both start inactive.
		mover.SetActiveRecursively(false);
		trail.active = false;
		Event(movement, "event_boss_turrets", 500, pyramid_go, "InitTurrets");
		Event(movement, "event_boss_init", 520, pyramid_go, "InitBoss");
		// the camera waits at the boss until the sphere's last health part goes, on a path there, where the turrets
		// fire, then flies a short path on
		triggered_events wait = Event(movement, "event_boss_wait", 560, null, null);
		wait.camera_speed_event = true;
		// The waiting path moves one unit, from z 570 to 571, over a duration of 600, which holds
		// the camera almost still.
		wait.spline_parent = CameraPath("spline_camera_boss", 600, new Vector3(0, 130, 570), new Vector3(0, 130, 571));
		wait.spline_main_camera = true;
		// The leave event hangs on the sphere's own destroyed counter and has no message target.
		// Its 1-duration path carries the camera on from 571 to 579 as the speed is restored.
		triggered_events leave = OnDestroyedSend(sphere_d, null, string.Empty);
		leave.camera_restore_speed_event = true;
		leave.spline_parent = CameraPath("spline_camera_boss_leave", 1, new Vector3(0, 130, 571), new Vector3(0, 130, 579));
		leave.spline_main_camera = true;

		GameObject airship = Obj("airship", null, new Vector3(0, 0, 900));
		boss_vzducholod ship = airship.AddComponent<boss_vzducholod>();
		// The airship's target is the player object found by name.
		ship.enemy_plane = player;
		ship.follow_camera = Obj("airship_follow_camera", airship.transform, Vector3.zero).AddComponent<FollowCamera>();
		ship.follow_camera.follow_camera_dist = 150;
		ship.follow_camera.follow_camera_stay_time = 60;
		airship.AddComponent<SplineControllerEx>().DestroyAtEnd = false;
		string[] parts = { "CanonLeft", "CanonRight", "RocketLeft", "RocketRight" };
		weapons[] guns = new weapons[parts.Length];
		for (int i = 0; i < parts.Length; i++)
		{
			// i % 2 picks the side and i < 2 the row. The cannons sit at (-25, 0, -10) and (25, 0,
			// -10), and the rockets at (-25, 0, 10) and (25, 0, 10), each with health 6.
			destroyable part = Part("airship_" + parts[i], airship.transform, new Vector3(i % 2 == 0 ? -25 : 25, 0, i < 2 ? -10 : 10), 6);
			// The first two fire red particles at rate 1, and the rockets fire at 0.3. The array
			// order must match the four assignments below.
			guns[i] = EnemyWeapon(part.gameObject, i < 2 ? eBulletType.BULLET_PARTICLER_RED : eBulletType.BULLET_ROCKET, i < 2 ? 1 : 0.3f);
			// Messages are built from the part name, for example "CanonLeftDestroyed".
			OnDestroyedSend(part, airship, parts[i] + "Destroyed");
		}
		ship.cannon_left = guns[0];
		ship.cannon_right = guns[1];
		ship.rocket_left = guns[2];
		ship.rocket_right = guns[3];
		ship.weapon_center = EnemyWeapon(Obj("airship_center_gun", airship.transform, new Vector3(0, 0, -15)), eBulletType.BULLET_FLAK, 2);
		foreach (string side in new string[] { "Left", "Right" })
		{
			destroyable engine = Part("airship_Engine" + side, airship.transform, new Vector3(side == "Left" ? -15 : 15, 0, 20), 8);
			OnDestroyedSend(engine, airship, "Engine" + side + "Destroyed");
			GameObject propeller = Obj("airship_propeller_" + side, airship.transform, new Vector3(side == "Left" ? -15 : 15, 0, 28));
			// One rotator per side goes on the airship, so it ends up with two rotators, each
			// spinning its own propeller at z 28.
			rotator spin = airship.AddComponent<rotator>();
			spin.rot_object = propeller.transform;
			if (side == "Left")
			{
				ship.engine_left = engine.gameObject;
				ship.vrtula_left = propeller;
			}
			else
			{
				ship.engine_right = engine.gameObject;
				ship.vrtula_right = propeller;
			}
		}
		triggered_events airship_event = Event(movement, "event_airship", 640, airship, "InitBoss");
		airship_event.activate_objects = new GameObject[] { airship };
		// The same event that activates the airship also switches its centre gun off.
		airship_event.deactivate_objects = new GameObject[] { ship.weapon_center.gameObject };
		// The airship starts inactive with all its parts, propellers and guns.
		airship.SetActiveRecursively(false);

		GameObject uboat = Obj("u_boat", null, new Vector3(-60, -130, 560));
		boss_u_boat boat = uboat.AddComponent<boss_u_boat>();
		boat.turret_controller_list = new turret_controller[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject turret = Obj("u_boat_turret_" + i, uboat.transform, new Vector3(-8 + 16 * i, 5, 0));
			boat.turret_controller_list[i] = turret.AddComponent<turret_controller>();
			boat.turret_controller_list[i].turret_mesh = turret.transform;
			EnemyWeapon(turret, eBulletType.BULLET_FLAK, 1);
		}
		uboat.AddComponent<position_shift>().pos_shift = new Vector3(0, 4, 0);
		uboat.GetComponent<position_shift>().enabled = false;
		// Both u-boat messages sit at z 470. Because the sort is unstable, which of the two, or
		// the panzerjager's event, runs first is not fixed.
		Event(movement, "event_u_boat", 470, uboat, "StartBossEscape");
		Event(movement, "event_u_boat_move", 470, uboat, "StartMovement");

		GameObject panzer = Obj("panzerjager", null, new Vector3(60, -40, 540));
		boss_panzerjager jager = panzer.AddComponent<boss_panzerjager>();
		// The kinematic body lets the trigger box over the tracks register contacts without
		// physics moving the vehicle.
		panzer.AddComponent<Rigidbody>().isKinematic = true;
		BoxCollider tracks = panzer.AddComponent<BoxCollider>();
		tracks.size = new Vector3(12, 8, 14);
		tracks.isTrigger = true;
		jager.explosion_volumetric = panzer.AddComponent<ExplosionVolumetric>();
		jager.uv_shift_left = Obj("panzer_track_left", panzer.transform, new Vector3(-5, 0, 0)).AddComponent<uv_shift>();
		jager.uv_shift_right = Obj("panzer_track_right", panzer.transform, new Vector3(5, 0, 0)).AddComponent<uv_shift>();
		jager.uv_shift_left.gameObject.AddComponent<MeshRenderer>().sharedMaterial = Mat("panzer_track_left");
		jager.uv_shift_right.gameObject.AddComponent<MeshRenderer>().sharedMaterial = Mat("panzer_track_right");
		jager.hit_material_left = Mat("panzer_track_left_hit");
		jager.hit_material_right = Mat("panzer_track_right_hit");
		panzer.AddComponent<position_shift>().pos_shift = new Vector3(0, 0, 6);
		panzer.GetComponent<position_shift>().enabled = false;
		Event(movement, "event_panzerjager", 470, panzer, "StartMovement");
		// A house from the first template stands 40 ahead of the panzerjager on its z.
		Scenery(GameObject.Find("destroyable_templates").GetComponent<DestroyableTemplatesList>().destroyable_list[0], new Vector3(60, -40, 580));

		GameObject bridge = Obj("bridge", null, new Vector3(0, 0, 720));
		destroyed_counter2 counter = bridge.AddComponent<destroyed_counter2>();
		counter.destroyed_count = 1;
		counter.run_events = true;
		// Once the bridge's counter reports a single destruction, this event shows the
		// mission-completed text.
		bridge.AddComponent<triggered_events>().show_info_text_id = TextID.TEXT_MISSION_COMPLETED;
		AnimSpeedSet2 collapse = bridge.AddComponent<AnimSpeedSet2>();
		// The collapse tilts the bridge 30 degrees on x once. on_start false leaves it unplayed at
		// the start.
		collapse.animation_list = new Animation[] { Turning(bridge, "collapse", "localEulerAngles.x", 30, WrapMode.Once) };
		collapse.on_start = false;
		boss_parts bridge_parts = Obj("bridge_parts", bridge.transform, Vector3.zero).AddComponent<boss_parts>();
		bridge_parts.health = 4;
		bridge_parts.particle_explosion = BurstPrefab("bridge_explosion");
		bridge_parts.parts_array = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			bridge_parts.parts_array[i] = Obj("bridge_part_" + i, bridge_parts.transform, new Vector3(-20 + 20 * i, 0, 0));
			bridge_parts.parts_array[i].AddComponent<MeshRenderer>().sharedMaterial = Mat("bridge_part_" + i);
		}
		BoxCollider bridge_box = bridge_parts.gameObject.AddComponent<BoxCollider>();
		// The 60-wide trigger box spans the three parts at x -20, 0 and 20.
		bridge_box.size = new Vector3(60, 6, 6);
		bridge_box.isTrigger = true;
	}

	// a legacy animation of one angle of its object, not started by itself
	static Animation Turning(GameObject go, string name, string property, float angle, WrapMode wrap)
	{
		Animation animation = go.AddComponent<Animation>();
		animation.clip = new AnimationClip();
		animation.clip.name = name;
		// The curve runs linearly from 0 to angle over 2 seconds. With playAutomatically off, it
		// starts only when a script plays it by name.
		animation.clip.SetCurve("", typeof(Transform), property, AnimationCurve.Linear(0, 0, 2, angle));
		animation.clip.wrapMode = wrap;
		animation.playAutomatically = false;
		animation.AddClip(animation.clip, name);
		return animation;
	}

	// level events: the camera speeds up and slows down again, lights blink, a gate opens after a delay, the player
	// loses and regains the controls, the sound resyncs, a pillar pair brings its arch down
	static void LevelEvents(camera_movement movement)
	{
		GameObject player = GameObject.Find("player");

		triggered_events rush = Event(movement, "event_rush", 440, player, "OnDisableControls");
		rush.camera_speed_event = true;
		// Speed 16 is twice the camera's normal 8. The calm event at z 480 restores it.
		rush.camera_speed = 16;
		rush.resync_music = true;
		GameObject gate = Obj("gate", null, new Vector3(0, -40, 520));
		gate.AddComponent<MeshRenderer>();
		gate.AddComponent<EnableDeactivateObjects>().deactivate_objects = new GameObject[] { Obj("gate_closed", null, new Vector3(0, -40, 520)) };
		gate.active = false;
		rush.activate_objects = new GameObject[] { gate };
		// activate_delays pairs by index with activate_objects, so the gate appears 1 after the
		// rush event fires.
		rush.activate_delays = new float[] { 1 };
		triggered_events calm = Event(movement, "event_calm", 480, player, "OnEnableControls");
		calm.camera_restore_speed_event = true;

		GameObject lights = Obj("blinking_lights", null, new Vector3(0, -40, 470));
		activator_loop loop = lights.AddComponent<activator_loop>();
		loop.time_interval = 0.5f;
		loop.activate_objects = new GameObject[] { Obj("light_red", lights.transform, Vector3.zero) };
		loop.deactivate_objects = new GameObject[] { Obj("light_green", lights.transform, Vector3.zero) };

		GameObject windmill = Obj("windmill", null, new Vector3(-50, -40, 470));
		AnimSpeedSet2 speed = windmill.AddComponent<AnimSpeedSet2>();
		speed.animation_list = new Animation[] { Turning(windmill, "turn", "localEulerAngles.z", 360, WrapMode.Loop) };
		// The windmill turns a full 360 degrees every 2 seconds in a loop, with an animation speed
		// of 2.
		speed.anim_speed = 2;

		// a drawbridge that its AnimSpeedSet hides at start, until its event shows it and lowers it
		GameObject drawbridge = Obj("drawbridge", null, new Vector3(0, -40, 600));
		AnimSpeedSet lowering = drawbridge.AddComponent<AnimSpeedSet>();
		lowering.animation_list = new Animation[] { Turning(drawbridge, "lower", "localEulerAngles.x", 80, WrapMode.Once) };
		triggered_events lower = Event(movement, "event_drawbridge", 560, drawbridge, "RunEvents");
		lower.activate_objects = new GameObject[] { drawbridge };

		// a factory that goes when both its chimneys are down
		destroyable factory = Destroyable(Obj("factory", null, new Vector3(-40, -40, 600)), 1000, eExplosionSetType.EXPLOSION_SET_FACTORY);
		destroyed_counter2 chimneys = factory.gameObject.AddComponent<destroyed_counter2>();
		// The count of 2 matches the two chimneys that report to it. The factory's health of 1000
		// is not what brings it down.
		chimneys.destroyed_count = 2;
		for (int i = 0; i < 2; i++)
		{
			GameObject chimney = Obj("chimney_" + i, null, new Vector3(-45 + 10 * i, -30, 600));
			Destroyable(chimney, 2, eExplosionSetType.EXPLOSION_SET_FACTORY).notify_destroyed_counter = chimneys;
			// The chimneys are on the explosive layer with a solid 4x20x4 box, at x -45 and -35,
			// with health 2 each.
			chimney.layer = ExplosionVolumetric.s_explosive_layer;
			chimney.AddComponent<BoxCollider>().size = new Vector3(4, 20, 4);
			CameraCollider(chimney, new Vector3(6, 4, 6));
		}

		GameObject arch = Obj("arch", null, new Vector3(40, -40, 560));
		Destroyable(arch, 1, eExplosionSetType.EXPLOSION_SET_FACTORY);
		// This counter is a destroyed_counter, unlike the destroyed_counter2 used elsewhere, and
		// also counts 2 for the two pillars.
		destroyed_counter pillars = arch.AddComponent<destroyed_counter>();
		pillars.destroyed_count = 2;
		for (int i = 0; i < 2; i++)
		{
			destroyable pillar = Destroyable(Obj("pillar_" + i, null, new Vector3(30 + 20 * i, -40, 560)), 2, eExplosionSetType.EXPLOSION_SET_FACTORY);
			pillar.on_path_destroy = new GameObject[] { arch };
			// its hit box is carried onto the player's plane
			CameraColliderPlane plane = Obj("camera_collider_plane", pillar.transform, Vector3.zero).AddComponent<CameraColliderPlane>();
			// The collider root is a root object at the pillar's world position, not a child of
			// the pillar. Its 8x4x8 trigger child carries CameraColliderChild.
			plane.collider_root = Obj("pillar_collider_root_" + i, null, pillar.transform.position).transform;
			GameObject hit_box = Obj("pillar_hit_box_" + i, plane.collider_root, Vector3.zero);
			hit_box.AddComponent<BoxCollider>().size = new Vector3(8, 4, 8);
			hit_box.GetComponent<BoxCollider>().isTrigger = true;
			hit_box.AddComponent<CameraColliderChild>();
		}
	}

	static GameObject Textured(string name, Vector3 pos)
	{
		GameObject go = Obj(name, null, pos);
		go.AddComponent<MeshRenderer>().sharedMaterial = Mat(name);
		return go;
	}

	// a bomber that falls when shot down; a controlled one glides ahead of the camera before it drops
	static Falling Bomber(string name, Vector3 pos, float controlled_fall_timer)
	{
		GameObject go = Obj(name, null, pos);
		destroyable d = Destroyable(go, 2, eExplosionSetType.EXPLOSION_SET_NONE);
		// Only a bomber with a timer of exactly 0 falls as a physics body. Any other value makes
		// it glide first.
		d.physical_self = controlled_fall_timer == 0;
		d.enemy_type = eEnemyType.ET_B;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(10, 4, 8);
		box.isTrigger = true;
		ExplosionVolumetric blast = go.AddComponent<ExplosionVolumetric>();
		blast.explosion_radius = 20;
		blast.explosion_damage = 10;
		Falling falling = go.AddComponent<Falling>();
		// This finds the set made in Weapons by its name, so Weapons must have run.
		falling.explosion_set = GameObject.Find("explosion_set_plane").GetComponent<ExplosionSet>();
		falling.falling_particle = BurstPrefab(name + "_smoke");
		falling.controlled_fall_timer = controlled_fall_timer;
		// The glide target keeps the bomber's x: the gliding bomber at x 60 aims for (60, -30,
		// 60).
		falling.controlled_pos = new Vector3(pos.x, -30, 60);
		return falling;
	}

	// effects: moving textures and meshes, animated materials and clip events, helpers that only draw in the editor,
	// particles, the enemy's particle cloud and flamethrower, bombers that fall, buildings that blasts bring down
	static void Effects(GUISkin skin)
	{
		Textured("river", new Vector3(0, -41, 80)).AddComponent<uv_shift_water>();
		Textured("cloud_shadows", new Vector3(-40, -41, 90)).AddComponent<uv_shift_lightmap>().v_shift = 0.1f;
		Textured("fire_glow", new Vector3(-30, -40, 100)).AddComponent<uv_shift_lightmap_random>();
		Textured("hangar_glass", new Vector3(30, -40, 100)).AddComponent<uv_shift_reflective>();
		uv_shift_tiled fire = Textured("fire_sheet", new Vector3(-30, -38, 100)).AddComponent<uv_shift_tiled>();
		// The fire sheet is cut into 4 tiles across and 2 down.
		fire.u_tiles = 4;
		fire.v_tiles = 2;
		GameObject sea = Textured("sea", new Vector3(40, -41, 120));
		Mesh waves = new Mesh();
		waves.vertices = new Vector3[] { new Vector3(0, 0, 0), new Vector3(10, 0, 0), new Vector3(0, 0, 10), new Vector3(10, 0, 10) };
		// Both triangles wind clockwise when seen from above, so the 10x10 quad's upper face is
		// the one rendered. No normals or uv are set.
		waves.triangles = new int[] { 0, 2, 1, 1, 2, 3 };
		sea.AddComponent<MeshFilter>().sharedMesh = waves;
		sea.AddComponent<mesh_waves>();
		GameObject beacon = Textured("beacon", new Vector3(20, -35, 110));
		beacon.AddComponent<Animation>();
		beacon.AddComponent<MaterialAnimation>();
		GameObject flag = Obj("flag", null, new Vector3(-20, -35, 110));
		flag.AddComponent<Animation>();
		flag.AddComponent<AnimationEventTest>().prefab = BurstPrefab("flag_sparks");
		GameObject marker = Textured("path_marker", new Vector3(0, -40, 110));
		marker.AddComponent<AnimationGizmo>().child_obj = Obj("path_marker_child", marker.transform, Vector3.zero).transform;
		marker.AddComponent<test>();
		GameObject rock = Obj("rock", null, new Vector3(-50, -40, 130));
		rock.AddComponent<BoxCollider>().isTrigger = true;
		rock.AddComponent<obstacle>();
		// This finds the HUD's info text by name, so Player must already have run Hud.
		GameObject.Find("gui_info_text").AddComponent<FontChange>().mySkin = skin;

		// an enemy smoke cloud left of the player's way, filled before it is seen
		ParticleEmitter cloud = EnemyParticles("enemy_cloud", null, 0, 1);
		cloud.transform.position = new Vector3(-25, 0, 130);
		cloud.minEmission = cloud.maxEmission = 10;
		// rndVelocity has no y part, so the cloud spreads flat on x and z. Each particle lives 5
		// seconds, as EnemyParticles sets.
		cloud.rndVelocity = new Vector3(2, 0, 2);
		cloud.emit = true;
		cloud.gameObject.AddComponent<particle_simulate>();
		// an enemy flamethrower blowing across it
		ParticleEmitter flames = Emitter("enemy_flamethrower", null, 0);
		flames.transform.position = new Vector3(-65, 0, 170);
		// With energy 1.5, particles moving at 40 on x reach about 60 units, from x -65 towards x
		// -5.
		flames.localVelocity = new Vector3(40, 0, 0);
		flames.minEmission = flames.maxEmission = 20;
		flames.emit = true;
		WorldParticleCollider burn = flames.gameObject.AddComponent<WorldParticleCollider>();
		burn.sendCollisionMessage = true;
		// This mask is the reverse of the player's weapons: only layer 10 is hit.
		burn.collidesWith = 1 << c_player_layer;
		flames.gameObject.AddComponent<particle_damage_FlameThrower>().damage = 1;

		// the factory's smoke when its chimneys are down
		particle_emit smoke = GameObject.Find("factory").AddComponent<particle_emit>();
		smoke.particle_emitter = Emitter("factory_smoke", smoke.transform, 0);
		smoke.particle_emitter.minEmission = smoke.particle_emitter.maxEmission = 10;
		smoke.on_destroy = true;
		smoke.deactivate_self = false;

		Bomber("bomber", new Vector3(-60, 0, 250), 0);
		Bomber("bomber_gliding", new Vector3(60, 0, 250), 1.5f);
		// This factory template is used once here and not added to the templates list.
		Scenery(Template("drakon_factory", ExplosionVolumetric.s_factory_layer), new Vector3(-60, -40, 250));
		GameObject fuel = Obj("fuel_depot", null, new Vector3(60, -40, 250));
		fuel.layer = ExplosionVolumetric.s_explosive_layer;
		fuel.AddComponent<BoxCollider>().size = new Vector3(12, 10, 12);
		// The fuel depot is a solid 12x10x12 box on the explosive layer with health 5.
		Destroyable(fuel, 5, eExplosionSetType.EXPLOSION_SET_FACTORY);
	}
}
