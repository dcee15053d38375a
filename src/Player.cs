/*
 * Ties one networked player avatar together. Awake reads the owner's Photon custom properties into
 * team, colour and armour. It collects sibling components into a PlayerRefs object that PlayerData
 * also points at, and registers with PlayerHandler; OnDestroy undoes the registration. Start saves
 * default stats, applies the starting cards and stores the horse-pivot colliders, whose array
 * index serves as a body part ID. Cards are regrouped into CardStacks whenever the list changes,
 * health is kept as a percentage of the Health stat and synced through RPCs, and Update and
 * FixedUpdate advance the timers in PlayerData.
 */
using Landfall.Network;
using Photon.Pun;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Player : MonoBehaviour
{

	internal void SetRotation(Vector3 localEulerAngles)
	{
		// The look yaw, which PlayerCameraYRotation applies to the view each frame.
		refs.cameraRot.x = localEulerAngles.y;
	}

	public PlayerStats stats;
	public List<CardUpgrade> cards = new List<CardUpgrade>();
	List<Farm> enteredFarms = new List<Farm>();
	List<CardStacks> cardStacks = new List<CardStacks>();
	/// <summary>
	/// Set in Awake to the instance whose PhotonView is mine; offline every Awake overwrites it, so
	/// the last player spawned wins. IsLocalPlayer compares against it.
	/// </summary>
	public static Player localplayer;
	[SerializeField]
	public PlayerRefs refs = new PlayerRefs();
	public ulong TeamID { get; private set; }

	/// <summary>
	/// Filled in Start from the horse pivot's children; an index into it is the body part ID sent
	/// with RPCA_AddBodyPartForce.
	/// </summary>
	private Collider[] bodyColliders;
	public PlayerData data;

	private void Awake()
	{
		// Outside a room there is no owner to read, so the player counts as local and keeps the
		// default team, colour and armour.
		if (PhotonNetwork.InRoom)
		{
			PhotonView pv = GetComponent<PhotonView>();
			if (pv.IsMine)
			{
				localplayer = this;
			}
			data.playerName = pv.Controller.NickName;
			// Each property is parsed from its string form; a missing key leaves the default,
			// while a value that does not parse throws and ends Awake before the references below
			// are collected.
			if (pv.Controller.CustomProperties.ContainsKey(KnightFallKeys.HASH_GROUP_ID_KEY))
			{
				ulong _teamID = ulong.Parse(pv.Controller.CustomProperties[KnightFallKeys.HASH_GROUP_ID_KEY].ToString());
				Debug.Log("Player Spawned, GroupID: " + _teamID);
				AssignTeam(_teamID);
			}
			if (pv.Controller.CustomProperties.ContainsKey(KnightFallKeys.HASH_COLOUR_KEY))
			{
				int colour = int.Parse(pv.Controller.CustomProperties[KnightFallKeys.HASH_COLOUR_KEY].ToString());
				Debug.Log("Player Spawned, Colour: " + colour);
				AssignColour(colour);
			}
			if (pv.Controller.CustomProperties.ContainsKey(KnightFallKeys.HASH_ARMOR_KEY))
			{
				int armor = int.Parse(pv.Controller.CustomProperties[KnightFallKeys.HASH_ARMOR_KEY].ToString());
				Debug.Log("Player Spawned, Armor: " + armor);
				AssignArmor(armor);
			}

		}
		else
		{
			localplayer = this;
		}


		refs.animationHandler = GetComponentInChildren<PlayerAnimationHandler>();
		refs.syncing = GetComponent<SyncPlayerMovement>();
		refs.items = GetComponent<Pl_Items>();

		refs.soundHandler = GetComponentInChildren<PlayerSFXHandler>();
		refs.gun = GetComponent<Gun>();
		refs.rigFollower = GetComponent<RigFollower>();
		refs.cameraRot = GetComponent<PlayerCameraYRotation>();
		refs.input = GetComponent<Pl_Input>();
		refs.rig = GetComponent<Rigidbody>();
		refs.player = GetComponent<Player>();
		refs.movement = GetComponent<Pl_Movement>();
		refs.holding = GetComponentInChildren<Pl_Holding>();
		refs.view = GetComponent<PhotonView>();
		refs.riding = GetComponent<Pl_Riding>();
		refs.cameraRot = GetComponentInChildren<PlayerCameraYRotation>();
		refs.damagable = GetComponent<Damagable>();
		refs.horsePivot = transform.Find("HorsePivot");


		// Fills the magazine from the Ammo stat before any card is applied; Start reads it again
		// afterwards.
		data.bulletsLoaded = stats.Ammo.GetValueInt();
		// data.refs is the same PlayerRefs object, not a copy, so both paths see the references
		// gathered above.
		data.refs = refs;
		PlayerHandler.instance.AddPlayer(refs.player);
	}

	private void AssignArmor(int armorIndex)
	{
		data.armorIndex = armorIndex;
	}

	/// <summary>
	/// Called on the killer's instance with the victim, and only the local player reacts. A
	/// self-kill only logs; teammates and enemies both get the kill banner and sound.
	/// </summary>
	internal void Killed(Player killed)
	{
		if (IsLocalPlayer())
		{
			if (killed.IsLocalPlayer())
			{
				Debug.Log("Killed Self");
			}
			else if (killed.TeamID == TeamID)
			{
				Debug.Log("Killed Friend");
				KillAnim.instance.PlayKillAnim(killed.data.playerName);
				refs.soundHandler.PlayKill();
			}
			else
			{
				Debug.Log("Killed Enemy");
				KillAnim.instance.PlayKillAnim(killed.data.playerName);
				refs.soundHandler.PlayKill();
			}
		}
	}

	/// <summary>
	/// Keeps the longer of the current and requested lockouts, and Upd counts it down each frame.
	/// Example: with 0.5 s left, a request of 0.3 s leaves 0.5 s.
	/// </summary>
	internal void DelayActionsFor(float dontFor)
	{
		if (dontFor > data.dontDoActionsFor)
		{
			data.dontDoActionsFor = dontFor;
		}
	}

	public bool CanDoActions()
	{
		return data.dontDoActionsFor <= 0;
	}


	internal void SetMats(Material mat)
	{
		var rends = GetComponentsInChildren<KnightRenderer>(true);
		foreach (var item in rends)
		{
			item.SetMatAndRepaceDefault(mat);
		}
	}

	public void AssignTeam(ulong team)
	{
		TeamID = team;
	}

	public int GetPrimaryColour()
	{
		return data.ColourPrimary;
	}

	public void AssignColour(int colour)
	{
		data.ColourPrimary = colour;
	}

	/// <summary>
	/// inFarm is a single flag, so leaving any farm clears it even if another is still entered.
	/// </summary>
	internal void ExitFarm(Farm farm)
	{
		data.inFarm = false;
	}

	/// <summary>
	/// The header plays only the first time the local player enters a given farm, because
	/// enteredFarms is never emptied here. The occupied or empty variant depends on whether the
	/// farm holds enemies of this player.
	/// </summary>
	internal void EnterFarm(Farm farm)
	{
		if (IsLocalPlayer())
		{
			if (!enteredFarms.Contains(farm))
			{
				enteredFarms.Add(farm);
				if (farm.playHeader)
				{
					HeaderHandler.instance.PlayerHeader(farm.HasEnemeies(this) ? HeaderType.EnterTown_Occupied : HeaderType.EnterTown_Empty, farm.townName);
				}
			}
		}
		data.inFarm = true;
	}

	/// <summary>
	/// Default stats are saved before the starting cards are applied. The magazine is refilled
	/// after them so bulletsLoaded matches the Ammo value with the cards in effect. horsePivot
	/// comes from Awake, which Unity runs first.
	/// </summary>
	private void Start()
	{
		stats.SaveDefaultStats();
		for (int i = 0; i < cards.Count; i++)
		{
			cards[i].ApplyToPlayer(this);
		}
		data.bulletsLoaded = stats.Ammo.GetValueInt();

		CalculateCardStacks();

		SetColliders(data.refs.horsePivot.transform.GetComponentsInChildren<Collider>());
	}
	[System.Serializable]
	public class PlayerRefs
	{
		//objects
		public PlayerAnimationHandler animationHandler;
		public Pl_Input input;
		public RigFollower rigFollower;
		public Rigidbody rig;
		public Player player;
		public Pl_Movement movement;
		public PlayerCameraYRotation cameraRot;
		public PhotonView view;
		public Pl_Holding holding;
		public Collider mainCollider;
		internal Pl_Riding riding;
		public Transform horsePivot;
		public Transform rightHand;
		internal Gun gun;
		internal Pl_Items items;
		internal SyncPlayerMovement syncing;
		internal Damagable damagable;
		internal PlayerSFXHandler soundHandler;
	}


	/// <summary>
	/// A null card still refreshes the stats and stacks. On the local player the gun is emptied one
	/// frame later.
	/// </summary>
	public void AddCard(CardUpgrade card)
	{
		if (card != null)
		{
			cards.Add(card);
			card.ApplyToPlayer(this);
		}
		
		StatsWereUpdated();
		CalculateCardStacks();
	}

	/// <summary>
	/// Resets the stats as a whole before clearing the list, rather than undoing each card's
	/// effect.
	/// </summary>
	internal void RemoveCards()
	{
		stats.ResetValues();

		cards.Clear();

		StatsWereUpdated();
		CalculateCardStacks();

	}

	/// <summary>
	/// Rebuilds the grouping from scratch, keeps first-appearance order and compares cards with ==.
	/// Example: cards A, B, A give stacks (A, 2) and (B, 1).
	/// </summary>
	private void CalculateCardStacks()
	{
		cardStacks = new List<CardStacks>();

		for (int i = 0; i < cards.Count; i++)
		{
			CardStacks newStack = new CardStacks();

			bool isNewStack = true;
			for (int a = 0; a < cardStacks.Count; a++)
			{
				if (cards[i] == cardStacks[a].card)
				{
					isNewStack = false;
					cardStacks[a].stacks++;
				}
			}

			if (isNewStack)
			{
				newStack.stacks = 1;
				newStack.card = cards[i];
				cardStacks.Add(newStack);
			}

		}
	}

	/// <summary>
	/// Returns the collider's array index, or -1 when it is not a body collider. Before Start the
	/// array is null. An ID names the same part on another client only if that client lists its
	/// colliders in the same hierarchy order.
	/// </summary>
	internal int GetColliderID(Collider collider)
	{
		for (int i = 0; i < bodyColliders.Length; i++)
		{
			if(collider == bodyColliders[i])
			{
				return i;
			}
		}

		return -1;
	}

	internal void SetColliders(Collider[] colliders)
	{
		bodyColliders = colliders;
	}

	[System.Serializable]
	public class PlayerData
	{
		/// <summary>
		/// Starts at the maximum so the ability counts as long unused.
		/// </summary>
		public float sinceAbilityUse = float.MaxValue;
		public int totalAmmo = 30;
		internal int currentBombs = 2;
		public int jumps = 2;
		public float sinceJump = 1;
		public string playerName;
		public bool isGrounded = true;
		public float currentHealthPercentage = 100;
		public bool playerActive = true;
		public bool needHorse = false;
		/// <summary>
		/// Set by SetGround and consumed by FixedUpd; if no ground contact arrives between two
		/// fixed steps, isGrounded drops to false.
		/// </summary>
		bool groundedThisFrame = true;
		/// <summary>
		/// Can go negative as Upd keeps subtracting; CanDoActions treats any value at or below zero
		/// as free.
		/// </summary>
		public float dontDoActionsFor = 0;
		public float height = 2;
		public float currentSpread;
		public bool isReloading;
		public float reloadingProgress;
		public float currentSlow;
		public int bulletsLoaded;
		internal int currentBandage = 3;
		public int jumpsUsed;
		public Player.PlayerRefs refs;
		public float sinceGroundedOrJumped;
		public float sinceGrounded;
		public Transform groundTransform;
		public Vector3 groundNormal;
		public Vector3 groundPos;
		public bool isCrouching;
		internal Vector3 positionDelta;
		internal Vector3 lastPos;
		public float groundedFor;
		public bool inFarm;
		internal Horse.Seat currentSeat;
		internal float speedM = 1;
		public PlayerAnimationHandler.HeldObject currentHeldObject;
		public int ColourPrimary;
		public int ColourSecondary;
		public int armorIndex;
		public CauseOfDeathType causeOfDeath;
		internal bool isDriver;
		internal float sinceDealDamage;
		internal bool isGhost;
		internal bool isChanneling;
		internal bool beingChannelled;
		internal float channelProgress;
		internal string channelActionName;
		internal string currentChatMessage = "";
		internal int currentWeaponID;
		internal Horse belovedHorse;
		internal bool isChatting;

		/// <summary>
		/// Contacts within 0.2 s of a jump are ignored so the ground left at takeoff does not reset
		/// jumpsUsed.
		/// </summary>
		internal void SetGround(ColData collision)
		{
			if (sinceJump < 0.2f)
				return;
			groundPos = collision.point;
			groundNormal = collision.normal;
			groundTransform = collision.transf;
			sinceGroundedOrJumped = 0;
			sinceGrounded = 0;
			isGrounded = true;
			groundedThisFrame = true;
			jumpsUsed = 0;
		}

		/// <summary>
		/// speedM eases toward 1 plus 0.005 per unit of the ridden horse's speed, at a rate of five
		/// times deltaTime. Example: a horse moving at 20 gives a target of 1.1, and dismounting
		/// eases it back to 1.
		/// </summary>
		public void Upd(Transform self)
		{
			sinceDealDamage += Time.deltaTime;
			sinceJump += Time.deltaTime;
			positionDelta = self.position - lastPos;
			dontDoActionsFor -= Time.deltaTime;
			lastPos = self.position;
			if (currentSlow > 0)
			{
				currentSlow -= Time.deltaTime;
			}
			sinceAbilityUse += Time.deltaTime;

			if(currentSeat != null)
            {
				speedM = Mathf.Lerp(speedM, 1 + currentSeat.horse.rig.velocity.magnitude*0.005f, Time.deltaTime * 5);
            }
            else
            {
				speedM = Mathf.Lerp(speedM, 1, Time.deltaTime * 5);
			}

		}

		/// <summary>
		/// True within 0.1 s of ground contact, except during the first 0.15 s after a jump.
		/// </summary>
		internal bool Grounded()
		{
			return sinceGroundedOrJumped < 0.1f && sinceJump > 0.15f;
		}

		internal bool PlayerGoingUpwards()
		{
			return refs.rig.velocity.y > 20 || sinceJump < 0.15f;
		}

		/// <summary>
		/// Runs from FixedUpdate, where Time.deltaTime is the fixed step. The check at the end ends
		/// grounding unless SetGround ran since the previous step.
		/// </summary>
		public void FixedUpd()
		{
			if (isGrounded)
			{
				sinceGroundedOrJumped = 0;
				sinceGrounded = 0;
				groundedFor += Time.deltaTime;
			}
			else
			{
				groundedFor = 0;
				sinceGroundedOrJumped += Time.deltaTime;
				sinceGrounded += Time.deltaTime;
			}
			if (!groundedThisFrame)
			{
				isGrounded = false;
			}
			groundedThisFrame = false;
		}

		internal void Jumped()
		{
			sinceJump = 0;
		}

		internal Vector3 Center()
		{
			return refs.rig.worldCenterOfMass;
		}
		internal void ResetItems()
		{
			totalAmmo = 30;
			currentBombs = 2;
			currentBandage = 3;
			bulletsLoaded = refs.player.stats.Ammo.GetValueInt();
		}
	}

	/// <summary>
	/// Converts the stored percentage to health points: 50% with a Health stat of 200 gives 100.
	/// </summary>
	public float GetCurrentHealth()
	{
		return data.currentHealthPercentage * 0.01f * stats.Health.GetValue();
	}

	/// <summary>
	/// Each distinct card is called once with its stack count rather than once per copy.
	/// </summary>
	internal void ProjectileHit(ProjectileHitData hit)
	{
		for (int i = 0; i < cardStacks.Count; i++)
		{
			cardStacks[i].card.ProjectileHit(hit, this, cardStacks[i].stacks);
		}
	}

	internal void FireProjectile(Projectile proj)
	{
		for (int i = 0; i < cardStacks.Count; i++)
		{
			cardStacks[i].card.FireProjectile(proj, this, cardStacks[i].stacks);
		}
	}

	/// <summary>
	/// Turns raw damage into percentage points of the Health stat and writes the converted value
	/// back into the passed DamageData. Example: Health 200 gives hp 2, so 50 damage removes 25
	/// points. No RPC is sent here.
	/// </summary>
	internal void TakeDamage(DamageData damage)
	{
		float hp = stats.Health.GetValue() * 0.01f;
		damage.damage = damage.damage / hp;
		data.currentHealthPercentage -= damage.damage;
	}

	/// <summary>
	/// Heals by LifeSteal times damage.damage, counted in percentage points.
	/// </summary>
	public void DidDamage(DamageData damage)
	{
		if(stats.LifeSteal.GetValue() > 0)
		{
			Heal(stats.LifeSteal.GetValue() * damage.damage);
		}

		data.sinceDealDamage = 0;

		if (IsLocalPlayer())
		{
			refs.soundHandler.PlayHitmark();
		}
	}

	public void StatsWereUpdated()
	{
		if (IsLocalPlayer())
		{
			StartCoroutine(EmptyGunNextFrame());
		}
	}
	IEnumerator EmptyGunNextFrame()
	{
		yield return 1;
		data.refs.gun.Empty();
	}

	internal void Call_AddBodyPartForce(Vector3 force, int bodyPartID)
	{
	}

	[PunRPC]
	internal void RPCA_AddBodyPartForce(Vector3 force, int bodyPartID)
	{
		// Drops IDs that are out of range or that arrive before Start has filled the colliders.
		if (bodyColliders == null || bodyPartID < 0 || bodyPartID >= bodyColliders.Length)
		{
			return;
		}
		if (bodyColliders[bodyPartID])
		{
			// The force goes to the RigFollowerObject on the collider or on its nearest ancestor
			// that has one.
			var bodyPart = bodyColliders[bodyPartID].GetComponentInParent<RigFollowerObject>();
			if (bodyPart)
			{
				bodyPart.AddForce(force);
			}
		}
	}

	[PunRPC]
	internal void RPCA_AddSlow(float slow)
	{
		// Keeps the strongest slow; Upd decays it over time.
		if(slow > data.currentSlow)
		{
			data.currentSlow = slow;
		}
	}

	internal float GetDamageMultiplier()
	{
		return stats.Damage.GetValue() / 51;
	}

	/// <summary>
	/// The sum is clamped to 0–100 and then sent to every client, this one included, so all copies
	/// agree.
	/// </summary>
	public void Heal(float healing)
	{
		data.currentHealthPercentage = Mathf.Clamp(data.currentHealthPercentage + healing, 0, 100);
		refs.view.RPC("RPCA_SetHP", RpcTarget.All, data.currentHealthPercentage);
	}

	[PunRPC]
	public void RPCA_SetHP(float targetHP)
	{
		data.currentHealthPercentage = targetHP;
	}

	internal bool IsLocalPlayer()
	{
		return localplayer == this;
	}
	private void FixedUpdate()
	{
		data.FixedUpd();
	}
	private void Update()
	{
		data.Upd(transform);
	}

	public class CardStacks
	{
		public CardUpgrade card;
		public int stacks = 1;
	}

	public Vector3 GetHeadPos()
	{
		return refs.cameraRot.transform.position;
	}

	/// <summary>
	/// Undoes the AddPlayer registration from Awake.
	/// </summary>
	private void OnDestroy()
	{
		if (PlayerHandler.instance)
		{
			PlayerHandler.instance.RemovePlayer(this);
		}
	}
}
