/*
 * Keeps the client's registry of spawned scene actors and turns server messages into their
 * creation, movement, combat and removal. Network handlers read each Message field by field in
 * wire order and hand sync objects to the Set* methods, which only enqueue them. FixedUpdate then
 * drains those queues, so scene objects are changed only from there. Spawning takes two steps on a
 * queue's head entry: the first call starts a download and clears isload, and a later call, once
 * Control.downloader reports done, dequeues the entry, sets the object up and records it in
 * allActor and allActorScript under the same id. The local player is built first, then the first
 * batch of roles, and only then the ordinary born queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;




	/// <summary>
	/// Stays alive across scene loads (see Awake), so its dictionaries and queues are emptied only
	/// through DeleteAllActor, FreeData and the other reset methods below.
	/// </summary>
	public class ActorManager : MonoBehaviour 
	{
	
		/// <summary>
		/// Values of BornSync.bigType. CreateActor dispatches on these, and a value that has no
		/// branch there is not handled by it.
		/// </summary>
		public const int ACTOR_PLAYER		= 0;
		public const int ACTOR_MONSTER		= 1;
		public const int ACTOR_NPC			= 2;
		public const int ACTOR_OTHER_PLAYER = 3;
		public const int ACTOR_WEAPON		= 4;
		public const int ACTOR_PET			= 5;
		public const int ACTOR_TRANS		= 6;
		public const int ACTOR_VIEW_MODEL	= 11;
		public const int ACTOR_MOUNT		= 13;
		public const int ACTOR_HOMELAND		= 14;

		/// <summary>
		/// These two reuse the numbers of ACTOR_MONSTER and ACTOR_NPC, so a bare 1 or 2 does not by
		/// itself show which set of constants it belongs to.
		/// </summary>
		public const int ACTOR_ENEMY		= 1;
		public const int ACTOR_FRIEND		= 2;

		/// <summary>
		/// More bigType values, numbered in between the ones above; ACTOR_PET_BORN is routed to
		/// CreatePetForCatch.
		/// </summary>
		public const int	ACTOR_COLLECT		= 7;
		public const int	ACTOR_MACHANISM		= 8;
		public const int	ACTOR_EVENT			= 9;
		public const int	ACTOR_TOWER			= 10;
		public const int	ACTOR_PET_BORN		= 12;

		/// <summary>
		/// Actor state codes. They are declared out of numeric order, so match on the constant and
		/// not on its position in the list.
		/// </summary>
		public const int	STATE_STAND = 0;
		public const int	STATE_MOVING = 2;
		public const int	STATE_HIT = 4;
		public const int	STATE_ATTACK = 1;
		public const int	STATE_DIE = 3;
		public const int    STATE_SKILL_MOVE = 7;
		public const int    STATE_WAYPOINT = 9;
		public const int    STATE_CHARGE = 6;
		public const int    STATE_STRIDE = 15;
		public const int    STATE_LEVELUP = 102;

		/// <summary>
		/// smallType values for ACTOR_EVENT entries. The private CreateSceneEvent reads them to
		/// decide which component to attach.
		/// </summary>
		public const int EVENT_WALL = 4;//墙壁
		public const int EVENT_PORTAL = 1;//传送门
		public const int EVENT_SEVENSTAR_WALL = 14;//七星落地墙壁
		public const int EVENT_SEVENSTAR_PORTAL = 11;//七星落地传送门
		public const int EVENT_STROE = 0;//商店
		public const int EVENT_FISH = 5;//钓鱼
	
		/// <summary>
		/// Arguments passed to WallState.ChangeState and PortalState.ChangeState.
		/// </summary>
		public const int EVENT_STATE_CLOSE = 0;
		public const int EVENT_STATE_OPEN = 1;
	
		/// <summary>
		/// Spawned objects keyed by server id; allActorScript holds the matching state component
		/// under the same key. Both maps are filled with Add, which throws on an id already
		/// present, so the Create methods check ContainsKey before they download anything.
		/// </summary>
		public    Dictionary<long,GameObject>				allActor;
		/// <summary>
		/// Catchable pets, kept apart from allActor. CreatePetForCatch fills it, and
		/// SetPetDestroySyncState empties it one id at a time.
		/// </summary>
		public    Dictionary<long,GameObject>				petForCatch;
		public    Dictionary<long,IMonoBehaviour>			allActorScript;
		/// <summary>
		/// Drop objects by id. dropDestoryQueue destroys them, and FreeData clears the map.
		/// </summary>
		public    Dictionary<long,GameObject>				allDrops;
		public    Dictionary<long,long>				allDaemon;
		/// <summary>
		/// Pending entries for the role selection screen, consumed head first by CreateBeSelectRole
		/// from FixedUpdate.
		/// </summary>
		public 	  Queue						createRoleQueue;
    	/// <summary>
    	/// Born queues in priority order: local player, first batch of roles, then everything else.
    	/// Each is read through Peek and dequeued only once its object exists or the entry is given
    	/// up.
    	/// </summary>
    	private   Queue 						localPlayerBornQueue;
		private   Queue 						firstBornQueue;
		private   Queue 						actorBornQueue;
		private   Queue 						dropBornQueue;
		/// <summary>
		/// Ids waiting for a DestroySelf message; FixedUpdate handles at most one per fixed step.
		/// </summary>
		private   Queue							actorDestoryQueue;
		private   Queue 						dropDestoryQueue;
		/// <summary>
		/// Filled by SynActor and fully drained each step. The entries are read back as BornSync.
		/// </summary>
		private   Queue							actorSyncQueue;
		/// <summary>
		/// These queues are emptied completely every step, and each entry is routed to
		/// allActorScript by the role id it carries.
		/// </summary>
		public    Queue							moveActorQueue;
		public    Queue 						hitQueue;
		public    Queue 						deathQueue;
		public    Queue                         revivalQueue;
		public    Queue                         interrputQueue;
		public    Queue<AttackSync>             attackQueue;
		/// <summary>
		/// Passed to PlayerState.InitData when ReplacePlayer rebuilds the player. It is the blank
		/// BornSync created in Start.
		/// </summary>
		private   BornSync                      syncState;
		private   BornSync						temp;
		/// <summary>
		/// Instance of the "MoveTarget" prefab. It is created hidden on the player's first spawn
		/// and hidden again when a CreateActor response reports status 0.
		/// </summary>
		public    GameObject					moveTarget;
		/// <summary>
		/// Gate flags for FixedUpdate: ordinary spawning waits until both are true, and
		/// DeleteAllActor resets both for the next scene.
		/// </summary>
		public    bool							isLocalPlayerLoaded = false;
		public    bool							isFirstRolesLoaded = false;
        /// <summary>
        /// Set when monsters or pets are announced. Once the born queue is empty, FixedUpdate calls
        /// DelLastMonsterAsset and clears the flag.
        /// </summary>
        public    bool                          isMonsterBorn = false;
		/// <summary>
		/// Running total of monsters and pets announced by HandleMonsterBorn and HandleSummonPet;
		/// nothing in this class lowers it.
		/// </summary>
		public  static int     iMonsterCount;

		/// <summary>
		/// AroundPos objects built on first use for each target id. GetAroundPos reads them and
		/// ClearAroundPos empties the map.
		/// </summary>
		private Dictionary<long, AroundPos> allAroundPos;
		/// <summary>
		/// Time (realtimeSinceStartup) of the last data request per actor id. ReqRoleData uses it
		/// to space out repeat requests.
		/// </summary>
		private Dictionary<long, float> reqRole;

		
		public void SetControl(Control control)
		{
		}


		void Awake()
		{
			// Keeps the manager, and the actors it tracks, through Application.LoadLevel calls
			// such as the return to "Login".
			DontDestroyOnLoad(this);
		}

		void Start () 
		{
			// Every container is created here, so a Set* or Handle* call that runs before Start
			// would find null collections.
			allActor = new Dictionary<long,GameObject>();
			petForCatch = new Dictionary<long,GameObject>();
			allActorScript = new Dictionary<long,IMonoBehaviour>();
			allDrops = new Dictionary<long, GameObject>();
			allDaemon = new Dictionary<long, long>();
			allAroundPos = new Dictionary<long, AroundPos>();
			createRoleQueue = new Queue();
			localPlayerBornQueue = new Queue();
			firstBornQueue = new Queue();
			actorBornQueue = new Queue();
			dropBornQueue = new Queue();
			actorDestoryQueue = new Queue();
			dropDestoryQueue = new Queue();
			actorSyncQueue = new Queue();
			moveActorQueue = new Queue();
			hitQueue = new Queue();
			deathQueue = new Queue();
			revivalQueue = new Queue();
			interrputQueue = new Queue();
			attackQueue = new Queue<AttackSync>();
			syncState = new BornSync();
			reqRole = new Dictionary<long, float>();
		}

		/// <summary>
		/// Producer side: these methods only enqueue and never touch scene objects; FixedUpdate
		/// consumes the entries in its fixed order.
		/// </summary>
		public void SetCreateRoleSyncState( SyncState syncState )
		{
			createRoleQueue.Enqueue( syncState );
		}

		public void SetLocalPlayerBornSyncState( SyncState syncState )
		{
			localPlayerBornQueue.Enqueue( syncState );
		}

		public void SetFirstBornSyncState( BornSync syncState )
		{
			firstBornQueue.Enqueue( syncState );
		}

		public void SetActorBornSyncState( BornSync syncState )
		{
			actorBornQueue.Enqueue( syncState );
		}
	
		public void SetDestroySyncState( long id )
		{
            actorDestoryQueue.Enqueue(id);
		}

        /// <summary>
        /// Unlike the other Set* methods, this one acts at once: the catchable pet is told to
        /// destroy itself (argument false) and its entry is removed. Unknown ids are ignored, and a
        /// null object still has its entry removed.
        /// </summary>
        public void SetPetDestroySyncState(long id)
        {
            if (petForCatch.ContainsKey(id))
            {
                if (petForCatch[id] != null)
                {
                    PetForCatch pfc = petForCatch[id].GetComponent<PetForCatch>();
                    if (pfc != null)
                    {
                        pfc.DestroySelf(false);
                    }
                }
                petForCatch.Remove(id);
            }

        }
	
		/// <summary>
		/// Drop effects are queued here and shown one per fixed step.
		/// </summary>
		public void SetDropBornState( DropData drop )
		{
			dropBornQueue.Enqueue (drop);
		}

		public void SetDropDestroyState( long id )
		{
			dropDestoryQueue.Enqueue(id);

		}
	
		/// <summary>
		/// HandleActorSync later decides whether the move goes to a spawned actor or turns into a
		/// data request.
		/// </summary>
		public void SetMoveSyncState( MoveSync moveSync )
		{
			moveActorQueue.Enqueue(moveSync);

		}

		public void SetDeathSync( DeathSync deathSync )
		{
			deathQueue.Enqueue(deathSync);
		}

        public void SetRevivalSync(RevivalSync revialSync)
        {
            revivalQueue.Enqueue(revialSync);
        }

        public void SetAttackSync(AttackSync cast)
        {
            attackQueue.Enqueue(cast);
        }

        public void SetInterruptSync(InterruptSync interrupt) {

            interrputQueue.Enqueue (interrupt);
        }

		#region Unity Update

		/// <summary>
		/// Drains the queues once per fixed step in a set order: local player, first roles,
		/// ordinary born queue, role selection, then drops, destroys and the sync queues. Each born
		/// queue advances at most one step and drops and destroys at most one item each, while the
		/// move, death, revival, interrupt and attack queues are emptied fully.
		/// </summary>
		void FixedUpdate()
		{
			// Nothing is spawned or updated while a scene is loading, so queued entries wait.
			if (Control.sceneManager == null || Control.sceneManager.isLoadingScene())
			{
				return;
			}
			// The local player needs a finished scene load and a downloader that is not busy,
			// because every spawn reads its object from Control.downloader.
			if (Control.sceneManager.isLoadingSceneCompleted && !Control.downloader.IsDownloading() && localPlayerBornQueue.Count > 0)
			{
				// Peek, not Dequeue: the create methods leave the entry at the head until its
				// download is finished, so the same entry is handled again on the next step.
				BornSync ss = (BornSync)localPlayerBornQueue.Peek ();
				CreateActor(ss, localPlayerBornQueue);

				// When the player exists and no first-born roles are queued, loading finishes here
				// without waiting for the next step.
				if (localPlayerBornQueue.Count <= 0)
				{
					isLocalPlayerLoaded = true;
					if (firstBornQueue.Count <= 0)
					{
						isFirstRolesLoaded = true;
						HandleFinishFirstBorn();
					}
				}
			}
			// First roles follow the player one at a time. An empty queue marks the batch done and
			// runs HandleFinishFirstBorn once, because isFirstRolesLoaded then blocks this branch.
			if (isLocalPlayerLoaded && !isFirstRolesLoaded && !Control.downloader.IsDownloading()) 
			{
				if (firstBornQueue.Count > 0)
				{
					BornSync ss = (BornSync)firstBornQueue.Peek ();
					CreateActor(ss, firstBornQueue);

				}
				else 
				{ 
					isFirstRolesLoaded = true;
					HandleFinishFirstBorn();
				}
			}
			// This return also holds back the drop, destroy and sync handling below, not only the
			// born queue.
			if (!Control.homelandManager.hadLoadAllFacility)//家园载入完设备才处理后续的模型队列
			{
				return;
			}
			if (isLocalPlayerLoaded && isFirstRolesLoaded && !Control.downloader.IsDownloading()) 
			{
				if (actorBornQueue.Count > 0)
				{
					BornSync ss = (BornSync)actorBornQueue.Peek ();
					CreateActor(ss, actorBornQueue);
				}
                else if(isMonsterBorn)
                {
                    // After a wave of monsters or pets, the last monster asset is released once,
                    // when the born queue has emptied.
                    Control.downloader.DelLastMonsterAsset();
                    isMonsterBorn = false;
                }
			}
			// Role selection models need no player flags; the homeland check above is their only
			// gate.
			if (createRoleQueue.Count > 0) 
			{
				CreateRoleSyncState ss = ( CreateRoleSyncState )createRoleQueue.Peek ();
				CreateBeSelectRole( ss );
			}
		
			// Drops do not use the downloader. Each step shows one drop effect through
			// ResultantManager.
			if ( dropBornQueue.Count > 0 )
			{
				DropData drop = (DropData)dropBornQueue.Dequeue();
				ResultantManager.DisplayDropEffect(drop);
			}
			// The actor's script receives a DestroySelf message; this method does not remove the
			// id from the actor maps.
			if ( actorDestoryQueue.Count > 0 )
			{
				long lID= (long)actorDestoryQueue.Dequeue();
				if (!allActorScript.ContainsKey(lID))
				{
					return;
				}
				IMonoBehaviour script = allActorScript[lID];
				script.MessageControl(new SyncState(SyncState.SyncDataType.DestroySelf));
			}

			if (dropDestoryQueue.Count > 0)
			{
				long lID= (long)dropDestoryQueue.Dequeue();
				if (!allDrops.ContainsKey(lID))
				{
					return;
				}
				// Only the object is destroyed; its id stays in allDrops until FreeData clears the
				// map.
				Destroy(allDrops[lID]);
			}
			// Entries are indexed without ContainsKey, so every id queued through SynActor must
			// already be registered.
			while( actorSyncQueue.Count > 0)
			{
				BornSync ss = (BornSync)actorSyncQueue.Dequeue();
				IMonoBehaviour script = allActorScript[ss.id];
				if ( script != null ) 
				{
					script.MessageControl(ss);
				}
			}
			// Moves for unknown actors lead to a data request in HandleActorSync instead of being
			// thrown away.
			while ( moveActorQueue.Count > 0 ) 
			{
				MoveSync ms = (MoveSync)moveActorQueue.Dequeue ();
				HandleActorSync(ms);
			}
			// Death, revival, interrupt and attack entries go straight to the script of the role
			// they name.
			while ( deathQueue.Count > 0 ) 
			{
				DeathSync ds = (DeathSync)deathQueue.Dequeue ();
				if (!allActorScript.ContainsKey(ds.lRoleId))
				{
                    return;
				}
				IMonoBehaviour script = allActorScript[ds.lRoleId];
				if ( script != null )
				{
					script.MessageControl(ds);
				}
			}
            while (revivalQueue.Count > 0)
            {
                RevivalSync ds = (RevivalSync)revivalQueue.Dequeue();

                if (!allActorScript.ContainsKey(ds.lRoleId))
                {
                    return;
                }
                IMonoBehaviour script = allActorScript[ds.lRoleId];
                script.MessageControl(ds);
            }

            while (interrputQueue.Count > 0)
            {
                InterruptSync interrupt = (InterruptSync)interrputQueue.Dequeue();
                if (!allActorScript.ContainsKey(interrupt.lRoleId))
                {
                    return;
                }
                IMonoBehaviour script = allActorScript[interrupt.lRoleId];
                script.MessageControl(interrupt);
            }
            while (attackQueue.Count > 0)
            {
                AttackSync cast = attackQueue.Dequeue();
                if (!allActorScript.ContainsKey(cast.lRoleId))
                {
                    return;
                }
                IMonoBehaviour script = allActorScript[cast.lRoleId];

                script.MessageControl(cast);
            }
		}

		#endregion
	

	

		#region Create

		/// <summary>
		/// Dispatches one born entry by bigType. Removal from bornQueue happens only inside the
		/// branch methods, which either dequeue or leave the head for another try.
		/// </summary>
		public void CreateActor( BornSync syncState, Queue bornQueue )
		{
			// A null head returns without dequeuing.
			if (syncState == null)
			{
				return;
			}
			if ( syncState.bigType == ACTOR_PLAYER )
			{
				CreatePlayer( syncState );
			}
			else if ( syncState.bigType == ACTOR_OTHER_PLAYER )
			{ 
				CreateOtherPlayer( syncState,bornQueue );
			}
			else if ( syncState.bigType == ACTOR_NPC )
			{
				CreateNPC( syncState,bornQueue );
			}
			else if ( syncState.bigType == ACTOR_MONSTER )
			{
				CreateMonster(syncState, bornQueue);
			}
			else if ( syncState.bigType == ACTOR_COLLECT )
			{
				CreateCollect( syncState,bornQueue );
			}
			else if ( syncState.bigType == ACTOR_MACHANISM )
			{
				CreateMachanism( syncState,bornQueue );
			}
			else if ( syncState.bigType == ACTOR_EVENT )
			{
				CreateSceneEvent( syncState,bornQueue );
			}
			else if (syncState.bigType == ACTOR_TOWER)
			{
				CreateTower(syncState,bornQueue);
			}
			else if ( syncState.bigType == ACTOR_PET )
			{
				CreatePet( syncState,bornQueue );
			}
			else if ( syncState.bigType == ACTOR_TRANS )
			{
				CreateTrans( syncState, bornQueue );
			}
			else if ( syncState.bigType == ACTOR_VIEW_MODEL )
			{
				CreateViewModel( syncState, bornQueue );
			}
			else if ( syncState.bigType == ACTOR_PET_BORN )
			{
				CreatePetForCatch( syncState, bornQueue );
			}
			else if (syncState.bigType == ACTOR_MOUNT)
			{
				CreateMount(syncState, bornQueue);
			}

		}

        /// <summary>
        /// Request and response pair. With isreq true it sends message 2215 holding the integer
        /// before the first '|' and then the whole string, so "12|abc" sends 12 followed by
        /// "12|abc". With isreq false it reads a short status and hides moveTarget on 0. int.Parse
        /// throws if the first field is not a number.
        /// </summary>
        public void CreateActor(bool isreq, string data, Message msg)
        {
            if (isreq)
            {
                Message message = new Message(2215);
                string[] strData = data.Split(new char[] { '|' });
                int id = int.Parse(strData[0]);
                message.PutInt(id);
                message.PutString(data);

                message.Send();
                message = null;
            }
            else
            {
                short wValue = msg.GetShort();
                if (wValue == 0)
                {
                    moveTarget.SetActive(false);
                }
            }
         }

        /// <summary>
        /// Packs several entries into one message 2230: the count first, then for each '|' entry
        /// its seven ',' fields (state byte, big type, small type, serial, x, y, z).
        /// "1,1,5,3,0,0,0|1,1,5,4,2,0,2" writes count 2 followed by both rows. The response status
        /// is read and not used further.
        /// </summary>
        public void CreateActor2(bool isreq, string data, Message msg)
        {
            if (isreq)
            {
                Message message = new Message(2230);
                string[] strData = data.Split(new char[] { '|' });
                int iCount = strData.Length;
                message.PutShort((short)iCount);
                for (int i = 0; i < iCount; i++)
                {
                    string[] s = strData[i].Split(new char[] { ',' });
                    Byte bState = Byte.Parse(s[0]);
                    int iBigType = int.Parse(s[1]);
                    int iSmallType = int.Parse(s[2]);
                    int iSN = int.Parse(s[3]);
                    float x = float.Parse(s[4]);
                    float y = float.Parse(s[5]);
                    float z = float.Parse(s[6]);
                    message.PutByte(bState);
                    message.PutInt(iBigType);
                    message.PutInt(iSmallType);
                    message.PutInt(iSN);
                    message.PutFloat(x);
                    message.PutFloat(y);
                    message.PutFloat(z);
                }
                message.Send();
                message = null;
            }
            else
            {
                short wValue = msg.GetShort();
            }
        }

        /// <summary>
        /// Sends one id with its position as message 2230. The response status is read only.
        /// </summary>
        public void DelActor2(bool isreq,int id,float x,float y,float z, Message msg)
        {
            if (isreq)
            {
                Message message = new Message(2230);
                message.PutInt(id);
                message.PutFloat(x);
                message.PutFloat(y);
                message.PutFloat(z);

                message.Send();
                message = null;
            }
            else
            {
                short wValue = msg.GetShort();
            }
        }

        
		/// <summary>
		/// Rebuilds the local player with another model. Its map entries and weapons are removed
		/// and the object destroyed first, so the new object can be added under the same id without
		/// a duplicate-key exception. The old position is passed on for the reload.
		/// </summary>
		public void ReplacePlayer(string name)
		{
			allActorScript.Remove(NetManager.userid);
			allActor.Remove(NetManager.userid);

			RemoveWeapon(PlayerManager.playerGameObject);
			Destroy(PlayerManager.playerGameObject);
			PlayerManager.playerGameObject = null;
			PlayerManager.playerState = null;
			StartCoroutine(LoadPlayerPrefab(name, PlayerManager.playerPos.position));
		}
		
		/// <summary>
		/// Waits for the download coroutine, then spawns with first set to false, so the joystick
		/// and move target from the first spawn are kept.
		/// </summary>
		IEnumerator LoadPlayerPrefab(string name, Vector3 pos)
		{
			yield return StartCoroutine(Control.downloader.NewDownload2(name, true));
			CreatePlayer(Control.downloader.GetGameObject(), pos, false);
		}

		/// <summary>
		/// Two-step spawn of the local player: the first call downloads
		/// PlayerManager.player.strModel, and a later call after IsDone sets the object up. Inside
		/// a scene the server position is used; otherwise the scene's bornPos is used.
		/// </summary>
		public void CreatePlayer(BornSync syncState)
		{
			if ( syncState.isload ) 
			{
				syncState.isload = false;
                if (PlayerManager.isInScene)
                {
                    Control.downloader.NewDownload(PlayerManager.player.strModel, syncState.position, false);
                }
                else
                {
                    Control.downloader.NewDownload(PlayerManager.player.strModel, Control.sceneManager.bornPos, false);
                }
			}
			else if ( Control.downloader.IsDone() )
			{
				// Dequeues localPlayerBornQueue by name rather than through a parameter, so this
				// path expects its entry to come from that queue.
				localPlayerBornQueue.Dequeue();
				GameObject player = Control.downloader.GetGameObject();
				player.name = PlayerManager.player.strName;
				player.tag = "Player";
                PlayerManager.playerGameObject = player;
                Control.inputManager.SetJoystickObject(true);
				CreateMoveTarget();
				PlayerManager.playerPos = player.transform;
				if (player.GetComponent<AnimationControl>() == null) {
					player.AddComponent<AnimationControl>();
				}
				PlayerState playerState = player.GetComponent<PlayerState>();
				if (playerState == null ) {
					playerState = player.AddComponent<PlayerState>();
				}

                PlayerManager.playerState = playerState;
				playerState.InitData(syncState);
				// The player is registered only after InitData. A second spawn under the same id
				// throws on Add.
				allActorScript.Add( PlayerManager.player.id, playerState);
				allActor.Add( PlayerManager.player.id, player );
				// The server direction is applied as Euler angles in degrees.
				player.transform.eulerAngles = new Vector3 (syncState.dir.x, syncState.dir.y, syncState.dir.z);
				PlayerManager.playerPos = player.transform;
			}
		}

        /// <summary>
        /// Finishes a player object that was loaded outside the queue. The object is snapped to the
        /// terrain inside a scene, or whenever y is exactly 0, so a position of (5, 0, 8) is moved
        /// to the terrain height. Only the first spawn enables the joystick and creates moveTarget,
        /// and the 180 degree turn around y comes after all other setup.
        /// </summary>
        private void CreatePlayer(GameObject player, Vector3 pos, bool first)
        {
            if (PlayerManager.isInScene || pos.y == 0)
            {
				Utils.GetTerrainPos(ref pos);
				player.transform.position = pos;
            }
            player.name = PlayerManager.player.strName;
            player.tag = "Player";

            PlayerManager.playerGameObject = player;

            if (player.GetComponent<AnimationControl>() == null)
            {
                player.AddComponent<AnimationControl>();
            }
            PlayerState playerState = player.GetComponent<PlayerState>();
            if (playerState == null)
            {
                playerState = player.AddComponent<PlayerState>();
            }
            playerState.InitData(syncState);
            PlayerManager.playerPos = playerState.transform;
            PlayerManager.playerState = playerState;
            allActorScript.Add(PlayerManager.player.id, playerState);
            allActor.Add(PlayerManager.player.id, player);

            if (first)
            {
                Control.inputManager.SetJoystickObject(true);
                CreateMoveTarget();
            }

            player.transform.Rotate(0, 180, 0);
        }

		
		/// <summary>
		/// If the prefab is not found, moveTarget keeps its previous value. Otherwise it is created
		/// inactive with zero rotation.
		/// </summary>
		private void CreateMoveTarget()
		{
			GameObject moveTargetPrefab = Resource.GetPrefab("MoveTarget");
			if (moveTargetPrefab != null)
			{
				moveTarget = Instantiate(moveTargetPrefab) as GameObject;
				Quaternion dir = Quaternion.identity;
				dir.eulerAngles = new Vector3(0, 0, 0);
				moveTarget.transform.rotation = dir;
				moveTarget.SetActive(false);
			}
		}
		
		/// <summary>
		/// Download coroutine feeding ReplaceWeapon(bool, GameObject), which takes the object the
		/// downloader has just produced.
		/// </summary>
		private IEnumerator CreateWeapon(string name, bool singlehand, GameObject equiper)
		{
			yield return StartCoroutine(Control.downloader.NewDownload2(name, true));
			ReplaceWeapon(singlehand, equiper);
		}
		/// <summary>
		/// A null, empty or "-1" name means no weapon and strips both hands; any other name starts
		/// an asynchronous load. Exceptions thrown while starting are caught and ignored.
		/// </summary>
		public void ReplaceWeapon( string name, bool singlehand, GameObject equiper)
		{
            try
            {
                if (name != null && name != string.Empty && name != "-1")
                {
                    StartCoroutine(CreateWeapon(name, singlehand, equiper));
                }
                else
                {
                    RemoveWeapon(equiper);
                }
            }
            catch (Exception)
            {
            }
		}

        /// <summary>
        /// Finds the children named "LeftWeapon" and "RightWeapon", the names ReplaceWeapon gives
        /// attached weapons, so changing those names there stops removal here.
        /// </summary>
        private void RemoveWeapon(GameObject equiper)
        {
            GameObject leftObj = Utils.GetChildrenGameObject(equiper, "LeftWeapon");
            if (leftObj != null)
            {
                Destroy(leftObj);
            }
            GameObject rightObj = Utils.GetChildrenGameObject(equiper, "RightWeapon");
            if (rightObj != null)
            {
                Destroy(rightObj);
            }
        }

		/// <summary>
		/// Clears any existing weapons, then parents the downloaded model to the "Right_Weapon"
		/// bone and copies that bone's position and rotation. If a bone is missing, the weapon is
		/// left unparented where it was created. The local player's weapon effect is refreshed at
		/// the end, whichever actor was equipped.
		/// </summary>
		private void ReplaceWeapon( bool singlehand, GameObject equiper )
		{
            GameObject leftObj = Utils.GetChildrenGameObject(equiper, "LeftWeapon");
            if (leftObj != null)
            {
                Destroy(leftObj);
            }
            GameObject rightObj = Utils.GetChildrenGameObject(equiper, "RightWeapon");
            if (rightObj != null)
            {
                Destroy(rightObj);
            }
            rightObj = Control.downloader.GetGameObject();
            if (rightObj == null)
            {
                return;
            }
			if ( rightObj != null ) 
			{
				rightObj.name = "RightWeapon";
                GameObject rightWpPos = Utils.GetChildrenGameObject(equiper, "Right_Weapon");
                if (rightWpPos != null)
                {
                    rightObj.transform.parent = rightWpPos.transform;
                    rightObj.transform.position = rightWpPos.transform.position;
                    rightObj.transform.rotation = rightWpPos.transform.rotation;
                }
			}
			if ( !singlehand )
			{
				// For two hands, the left weapon is an Instantiate copy of the right one, so both
				// hands show the same model without a second download.
				leftObj = Instantiate(rightObj) as GameObject;
				if (leftObj != null) 
				{
					leftObj.name = "LeftWeapon";
                    GameObject leftWpPos = Utils.GetChildrenGameObject(equiper, "Left_Weapon");
                    if (leftWpPos != null)
                    {
                        leftObj.transform.parent = leftWpPos.transform;
                        leftObj.transform.position = leftWpPos.transform.position;
                        leftObj.transform.rotation = leftWpPos.transform.rotation;
                    }
				}
			}

            if (PlayerManager.playerState != null)
            {
                PlayerManager.playerState.ActiveWeaponEffect();
            }
		}
		
		/// <summary>
		/// Two-step NPC spawn. The download starts at the origin; the finished object is then
		/// placed, rotated and uniformly scaled by ss.size (size 1.5 turns a scale of 2 into 3),
		/// and it gets an NPCState filled from the sync data.
		/// </summary>
		public void CreateNPC(BornSync nsc, Queue bornQueue)
		{
			NPCSyncState ss = (NPCSyncState)nsc;
			if (ss.isload) 
			{
				ss.isload = false;
				Control.downloader.NewDownload( ss.prefabName, default(Vector3),false);
			}
			else if (Control.downloader.IsDone ())
			{
				bornQueue.Dequeue();	
				GameObject npc = Control.downloader.GetGameObject();
				npc.transform.position = ss.position;
				Quaternion dir = Quaternion.identity;
				dir.eulerAngles = new Vector3(ss.dir.x, ss.dir.y, ss.dir.z);
				npc.transform.rotation = dir;
				npc.transform.localScale = new Vector3( npc.transform.localScale.x * ss.size,npc.transform.localScale.y * ss.size,npc.transform.localScale.z * ss.size);
				npc.name = ss.name;
				npc.tag = "NPC";
				NPCState npcState = npc.AddComponent<NPCState>();
				if (npcState != null)
				{
					npcState.npc.name = ss.name;
					npcState.npc.id = ss.id;
					npcState.npc.serialNumber = ss.serialNumber;
                    
                    npcState.npc.SetEvent(new int[]{ ss.eventID });
					npcState.npc.SetNpcTaskStatus(ss.taskStatus);
					npcState.npc.SetFunction(ss.function);
					npcState.npc.talk = ss.talk;
					npcState.npc.strPhoto = ss.strIcon;
				    // chuansong is a '|' list of ids in which -1 means none, so "3|-1|7" adds 3
				    // and 7. int.Parse throws on any part that is not an integer.
				    string[] chuansongs = ss.chuansong.Split(new char[] { '|' });
				    foreach (string ts in chuansongs)
				    {
				        int chuansong = int.Parse(ts);
				        if (chuansong != -1)
				        {
                            npcState.npc.chuansong.Add(chuansong);
				        }
				    }
				}
				// The NPC is registered with the mini map, the NPC manager and both actor maps,
				// then passed with its id to PlayerState.CheckDowaypoint.
				Control.sceneManager.miniMap.AddNPCState( npcState );
				Control.npcManager.AddNPC(ss.id, npcState);
				allActor.Add( ss.id,npc );
				allActorScript.Add( ss.id,npcState );
				PlayerManager.playerState.CheckDowaypoint (npcState.npc.id, npcState);
			}
		}
		
		/// <summary>
		/// Other players with an id already present are discarded before any download. If
		/// NewDownload refuses the request, the entry is dropped at once and not retried.
		/// </summary>
		public void CreateOtherPlayer( BornSync _syncState, Queue bornQueue )
		{
            if (allActor.ContainsKey(_syncState.id))
            {
                bornQueue.Dequeue();

                return;
            }
			if ( _syncState.isload ) 
			{
				_syncState.isload = false;
                if (!Control.downloader.NewDownload(_syncState.modelName, _syncState.position, false))
                {
                    bornQueue.Dequeue();
                }

			}
			else if ( Control.downloader.IsDone() ) 
			{
				bornQueue.Dequeue();
				GameObject otherPlayer = Control.downloader.GetGameObject();
                // A model without a CharacterController is not registered; its entry has already
                // been dequeued.
                var characterController = otherPlayer.GetComponent<CharacterController>();
                if (characterController == null)
                {
                    return;
                }
				otherPlayer.tag = "OtherPlayer";
				otherPlayer.name = _syncState.name;
				AnimationControl ani = otherPlayer.GetComponent<AnimationControl>();
				if (ani == null){
					ani = otherPlayer.AddComponent<AnimationControl>();
				}
				OtherPlayerState opState = otherPlayer.GetComponent<OtherPlayerState>();
				if (opState == null )
				{
					opState = otherPlayer.AddComponent<OtherPlayerState>();
				}
				opState.InitData(_syncState);
				allActor.Add( _syncState.id, otherPlayer );
				allActorScript.Add( _syncState.id, opState );
                ResultantManager.ZoomGameObject(otherPlayer.transform, _syncState.size);
			}
		}
        /// <summary>
        /// Builds a model for the role selection screen from createRoleQueue. The sync position is
        /// applied and then replaced by PlayerManager.vectPos and vectDir, so every selection model
        /// stands on the same spot. The new model becomes curShowRoleGameObj, and whichever select
        /// or create role GUI is open is enabled again. allRoleGameObjDic.Add throws if a model
        /// with the same name exists.
        /// </summary>
        public void CreateBeSelectRole(CreateRoleSyncState _syncState)
        {
            if (_syncState.isload == true)
            {
                _syncState.isload = false;
                Control.downloader.NewDownload(_syncState.prefabName, default(Vector3), false);
			}
            else if (Control.downloader.IsDone() == true)
            {
                createRoleQueue.Dequeue();
				GameObject NewRole = Control.downloader.GetGameObject();
                NewRole.transform.position = _syncState.position;
                NewRole.name = _syncState.strGeneralName;
                NewRole.transform.localScale = _syncState.scale;
                AnimationControl anima = NewRole.GetComponent<AnimationControl>();
                if (anima == null)
                {
                    anima = NewRole.AddComponent<AnimationControl>();
                }
                anima.InitAnimationData(true);
                anima.DisplayIdle(false, 1);
                NewRole.transform.position = PlayerManager.vectPos ;
                NewRole.transform.rotation = Quaternion.Euler(PlayerManager.vectDir);
                NewRole.SetActive(true);
                PlayerManager.allRoleGameObjDic.Add(NewRole.name, NewRole);
                PlayerManager.curShowRoleGameObj =  PlayerManager.allRoleGameObjDic[NewRole.name];

                SelectRoleGUI selectroleGUI = (SelectRoleGUI)Control.guiManager.FindGUI(GUIDef.GUI_SelectRoleGUI);
                if (selectroleGUI != null)
                {
                    selectroleGUI.SetUIEnable(true);
                }
                else
                {
                    CreateRoleGUI createRolegUI = (CreateRoleGUI)Control.guiManager.FindGUI(GUIDef.GUI_CreateRoleGUI);
                    if (createRolegUI != null)
                    {
                        createRolegUI.SetUIEnable(true);
                    }
                }
			}            
        }
		/// <summary>
		/// Copies an existing selection model under a new name and starts a fresh idle animation on
		/// it. The copy is stored but not made the shown model.
		/// </summary>
		public void CloneCreateRole(GameObject createRole,string newName)
		{
            GameObject NewRole = (GameObject)Instantiate(createRole, createRole.transform.position, createRole.transform.rotation);
            NewRole.name = newName;
            AnimationControl anima = NewRole.GetComponent<AnimationControl>();
            if (anima == null)
            {
                anima = NewRole.AddComponent<AnimationControl>();
            }
            anima.InitAnimationData(true);
            anima.DisplayIdle(false, 1);
            PlayerManager.allRoleGameObjDic.Add(NewRole.name, NewRole);
		}

		/// <summary>
		/// Monster spawn. Duplicates are discarded early, and a refused download drops the entry. A
		/// monster spawned by a skill (isBrush) takes its caster's rotation; failing that it turns
		/// to face the target; failing that it uses the server direction.
		/// </summary>
		public void CreateMonster( BornSync _syncState, Queue bornQueue )
		{
            if (allActor.ContainsKey(_syncState.id))
            {
                bornQueue.Dequeue();

                return;
            }
			if ( _syncState.isload ) 
			{
				_syncState.isload = false;
                if (!Control.downloader.NewDownload(_syncState.modelName, _syncState.position, true))
                {
                    bornQueue.Dequeue();
                }
			}
			else if ( Control.downloader.IsDone() ) 
			{
				bornQueue.Dequeue();
				GameObject monster = Control.downloader.GetGameObject();
                var characterController = monster.GetComponent<CharacterController>();
                if (characterController == null)
                {
                    return;
                }
				monster.name = _syncState.name;
				monster.tag = "Monster";


                Control.skillManager.AddVisualEffect(_syncState.blindVisual, monster, EBlindType.EBlindFollowPos, 0, -1, null);
                ResultantManager.ZoomGameObject(monster.transform, _syncState.size);
				if (monster.GetComponent<AnimationControl>() == null) {
					monster.AddComponent<AnimationControl>();
				}
				MonsterState monsterState = monster.GetComponent<MonsterState>();
				if (monsterState == null ) {
					monsterState = monster.AddComponent<MonsterState>();
				}
				Control.sceneManager.miniMap.AddMonster( monsterState );
				monsterState.InitData(_syncState);
				allActor.Add( _syncState.id, monster );
				allActorScript.Add( _syncState.id, monsterState );
                if (_syncState.isBrush)
                {
                    if (allActor.ContainsKey(_syncState.lBrushCast))
                    {
                        monster.transform.rotation = allActor[_syncState.lBrushCast].transform.rotation;
                    }
                    else if (allActor.ContainsKey(_syncState.lBrushTarget))
                    {
                        Vector3 vector = allActor[_syncState.lBrushTarget].transform.position;
                        // Keeping the monster's own height stops LookAt from tilting it up or
                        // down.
                        vector.y = monster.transform.position.y;
                        monster.transform.LookAt(vector);
                    }
                    else
                    {
                        Quaternion dir = Quaternion.identity;
                        dir.eulerAngles = new Vector3(_syncState.dir.x, _syncState.dir.y, _syncState.dir.z);
                        monster.transform.rotation = dir;
                    }
                }
                else
                {
                    Quaternion dir = Quaternion.identity;
                    dir.eulerAngles = new Vector3(_syncState.dir.x, _syncState.dir.y, _syncState.dir.z);
                    monster.transform.rotation = dir;
                }
                // Plays the born animation once.
                monsterState.DisplayAction(_syncState.bornAction, WrapMode.Once, 0f, 0);

                // Limit tower monsters with a wing model queue a second born entry of type
                // ACTOR_VIEW_MODEL with smallType 2005. CreateViewModel later gives that wing to
                // the monster's script, found through lBrushCast.
                if (_syncState.isLimitTowerMonster && _syncState.strWingModel != string.Empty)
                {
                    BornSync ss = new BornSync();
                    ss.bigType = ACTOR_VIEW_MODEL;
                    ss.smallType = 2005;
                    ss.lBrushCast = _syncState.id;
                    ss.modelName = _syncState.strWingModel;
                    ss.velocity = _syncState.fWingSpeed;
                    ss.isFly = _syncState.isFly;
                    ss.size = _syncState.fWingSize;
                    ss.strBlindBone = _syncState.strWindBone;
                    ss.wingPos = _syncState.wingPos;
                    ss.wingDir = _syncState.wingDir;
                    Control.actorManager.SetActorBornSyncState(ss);
                }
			}
		}
        /// <summary>
        /// Pet spawn. In a scene, a pet whose caster (lBrushCast) is not present is discarded, and
        /// if its download was already started and has finished, the loaded object is destroyed.
        /// Pets whose model has no CharacterController are destroyed.
        /// </summary>
        public void CreatePet(BornSync _syncState, Queue bornQueue)
        {
            if (PlayerManager.isInScene && !allActor.ContainsKey(_syncState.lBrushCast))
            {
                if (!_syncState.isload)
                {
                    if (Control.downloader.IsDone() == true)
                    {
                        GameObject tempCrystal = Control.downloader.GetGameObject();
                        Destroy(tempCrystal);
                    }
                }
                bornQueue.Dequeue();

                return;
            }
            if (allActor.ContainsKey(_syncState.id))
            {
                bornQueue.Dequeue();

                return;
            }
            if (_syncState.isload)
            {
                _syncState.isload = false;
                if (!Control.downloader.NewDownload(_syncState.modelName, _syncState.position, true))
                {
                    bornQueue.Dequeue();
                }
            }
            else if (Control.downloader.IsDone())
            {
                bornQueue.Dequeue();
                GameObject pet = Control.downloader.GetGameObject();
                var characterController = pet.GetComponent<CharacterController>();
                if (characterController == null)
                {
                    Destroy(pet);

                    return;
                }
                pet.name = _syncState.name;
                pet.tag = "Daemon";
                ResultantManager.ZoomGameObject(pet.transform, _syncState.size);
                if (pet.GetComponent<AnimationControl>() == null)
                {
                    pet.AddComponent<AnimationControl>();
                }
                PetState petState = pet.GetComponent<PetState>();
                if (petState == null)
                {
                    petState = pet.AddComponent<PetState>();
                }
                petState.InitData(_syncState);
                allActor.Add(_syncState.id, pet);
                allActorScript.Add(_syncState.id, petState);
            }
        }
        /// <summary>
        /// Catchable pets have no duplicate check and go only into petForCatch, never into
        /// allActor, so FindActor and the sync queues do not reach them.
        /// </summary>
        public void CreatePetForCatch(BornSync _syncState, Queue bornQueue)
        {
            if (_syncState.isload)
            {
                _syncState.isload = false;
                if (!Control.downloader.NewDownload(_syncState.modelName, _syncState.position, true))
                {
                    bornQueue.Dequeue();
                }
            }
            else if (Control.downloader.IsDone())
            {
                bornQueue.Dequeue();
                GameObject petCatch = Control.downloader.GetGameObject();
                petCatch.name = _syncState.name;
                petCatch.tag = "Daemon";
                ResultantManager.ZoomGameObject(petCatch.transform, _syncState.size);
                if (petCatch.GetComponent<AnimationControl>() == null)
                {
                    petCatch.AddComponent<AnimationControl>();
                }
                PetForCatch petClass = petCatch.GetComponent<PetForCatch>();
                if (petClass == null)
                {
                    petClass = petCatch.AddComponent<PetForCatch>();
                }
                petClass.InitData(_syncState);
                petForCatch.Add(_syncState.id, petCatch);
            }
        }
        /// <summary>
        /// Builds display models for UI panels and attachments. The model is put at the origin,
        /// tinted through every SkinnedMeshRenderer, given a skin texture if one is named, scaled
        /// and set idling; smallType then decides which panel or owner receives it. A smallType
        /// with no case leaves the model in the scene unattached.
        /// </summary>
        public void CreateViewModel(BornSync _syncState, Queue bornQueue)
        {
            if (_syncState.isload)
            {
                _syncState.isload = false;
                if (!Control.downloader.NewDownload(_syncState.modelName, _syncState.position, true))
                {
                    bornQueue.Dequeue();
                }
            }
            else if (Control.downloader.IsDone())
            {
                bornQueue.Dequeue();
                GameObject model = Control.downloader.GetGameObject();
                model.name = _syncState.name;
                model.transform.position = Vector3.zero;
                SkinnedMeshRenderer[] modelRenderer = model.GetComponentsInChildren<SkinnedMeshRenderer>();
                if (modelRenderer != null)
                {
                    foreach (SkinnedMeshRenderer renderer in modelRenderer)
                    {
                        // renderer.material gives this renderer its own material instance, so the
                        // tint does not change other objects that share the asset.
                        renderer.material.color = _syncState.skinColor;
                    }
                }
                if (_syncState.strSkinTex != null && _syncState.strSkinTex != string.Empty)
                {
                    ResultantManager.ModifyFashionVisual(ExtraVisual.EChothes, string.Empty, _syncState.strSkinTex, model, 1.0f, null, null);
                }
                ResultantManager.ZoomGameObject(model.transform, _syncState.size);
                AnimationControl anima = model.GetComponent<AnimationControl>();
                if (anima == null)
                {
                    anima = model.AddComponent<AnimationControl>();
                }
                anima.InitAnimationData(false);
                anima.DisplayIdle(false, 1);
                switch (_syncState.smallType)
                {
                    case 901:
                        PlayerManager.petManager.SetModelShow((int)_syncState.id, model, 901);
                        break;
                    case 906:
                        PlayerManager.petManager.SetModelShow((int)_syncState.id, model, 906);
                        break;
                    case 904:
                        PetViwerGUI petviewer = (PetViwerGUI)Control.guiManager.FindGUI(GUIDef.GUI_PetViwerGUI);
                        if (petviewer != null)
                        {
                            petviewer.SetModel(model);
                        }
                        break;
                    case 1851://坐骑信息界面
                        PlayerManager.mountManager.SetModelShow(_syncState, model);
                        break;
                    case 1852://坐骑图鉴界面
                        // Each extra mount visual is created on the model and follows its
                        // position, with duration -1.
                        MountIllustratedGUI mount = (MountIllustratedGUI)Control.guiManager.FindGUI(GUIDef.GUI_MountIllustratedGUI);
                        if (mount != null)
                        {
                            if (_syncState.mountVisual != null)
                            {
                                foreach (MountBlindVisual mbv in _syncState.mountVisual)
                                {
                                    Visual blind = new Visual();
                                    blind.strModel = mbv.strModel;
                                    blind.iBlndType = EBlindType.EBlindFollowPos;
                                    blind.parent = model;
                                    blind.pos = mbv.blindPos;
                                    blind.fDuration = -1;
                                    ResultantManager.CreateVisual(blind);
                                }
                            }
                            mount.SetModel((int)_syncState.id, model);
                        }
                        break;
                    case 2001://装备栏翅膀展示
                        PlayerManager.wingManager.SetModelShow(_syncState, model);
                        break;
                    case 2002://翅膀图鉴界面
                        WingIllustratedGUI wing = (WingIllustratedGUI)Control.guiManager.FindGUI(GUIDef.GUI_WingIllustratedGUI);
                        if (wing != null)
                        {
                            wing.SetModel((int)_syncState.id, model);
                        }
                        break;
                    case 2005://翅膀展示
                        // A wing whose owner is not registered is destroyed. When the owner is the
                        // local player, the wing manager also marks this wing as summoned.
                        if (allActorScript.ContainsKey(_syncState.lBrushCast))
                        {
                            MilitaryState script = (MilitaryState)allActorScript[_syncState.lBrushCast];
                            if (script != null)
                            {
                                script.SetCurrWing(model, _syncState, anima);
                            }
                            if (_syncState.lBrushCast == PlayerManager.player.id)
                            {
                                PlayerManager.wingManager.SetCurrSummonWing((int)_syncState.id, true);
                            }
                        }
                        else
                        {
                            Destroy(model);
                        }
                        break;
                    case 2155://武器造型展示 
                        // Weapon display models lose their AnimationControl at once. If no
                        // weaponEvent accepts the model, it is destroyed and its prefab dropped
                        // from the downloader.
                        DestroyImmediate(anima);
                        model.name = _syncState.modelName;
                        if (_syncState.weaponEvent == null || !_syncState.weaponEvent.OnSetWeapon(model, _syncState))
                        {
                            DestroyImmediate(model);
                            Control.downloader.DropPrefab(_syncState.modelName);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Transformation model for the actor in lBrushCast: that actor's MilitaryState takes the
        /// model's transform. A model whose owner is not registered, or that has no
        /// CharacterController, is destroyed.
        /// </summary>
        public void CreateTrans(BornSync _syncState, Queue bornQueue)
        {
            if (_syncState.isload)
            {
                _syncState.isload = false;
                if (!Control.downloader.NewDownload(_syncState.modelName, _syncState.position, true))
                {
                    bornQueue.Dequeue();
                }
            }
            else if (Control.downloader.IsDone())
            {
                bornQueue.Dequeue();
                GameObject model = Control.downloader.GetGameObject();
                var characterController = model.GetComponent<CharacterController>();
                if (characterController == null)
                {
                    Destroy(model);
                    return;
                }
                if (allActorScript.ContainsKey(_syncState.lBrushCast))
                {
                    MilitaryState script = (MilitaryState)allActorScript[_syncState.lBrushCast];
                    if (script != null)
                    {
                        script.HandleTransfiguration(model.transform, _syncState.isForeverChange);
                    }
                }
                else
                {
                    Destroy(model);
                }
            }
        }
        public void CreateMount(BornSync _syncState, Queue bornQueue)
        {
            // Mounts are built only where the scene allows summoning mounts and while the owner
            // exists; otherwise the entry is discarded.
            if (!Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.SummonMount)
                || !allActor.ContainsKey(_syncState.lBrushCast))
            {
                bornQueue.Dequeue();

                return;
            }
            if (_syncState.isload)
            {
                _syncState.isload = false;
                if (!Control.downloader.NewDownload(_syncState.modelName, _syncState.position, true))
                {
                    bornQueue.Dequeue();
                }
            }
            else if (Control.downloader.IsDone())
            {
                bornQueue.Dequeue();
                GameObject model = Control.downloader.GetGameObject();
                var characterController = model.GetComponent<CharacterController>();
                if (characterController == null)
                {
                    Destroy(model);

                    return;
                }
                // The owner is checked again after loading. If it is gone from allActorScript, the
                // method returns without setting the model up.
                if (!allActorScript.ContainsKey(_syncState.lBrushCast))
                {
                    return;
                }
                model.name = _syncState.name;
                model.tag = "Mount";
                ResultantManager.ZoomGameObject(model.transform, _syncState.size);
                if (model.GetComponent<AnimationControl>() == null)
                {
                    model.AddComponent<AnimationControl>();
                }
                MountState mountState = model.GetComponent<MountState>();
                if (mountState == null)
                {
                    mountState = model.AddComponent<MountState>();
                }
                mountState.InitData(_syncState);
            }
        }
        /// <summary>
        /// Collectables and mechanisms hand the loaded object to collectionManager or
        /// mechanismManager, which attach the script and apply the sync data.
        /// </summary>
        public void CreateCollect( BornSync ss, Queue bornQueue )
        {
            if (ss.isload)
            {
                ss.isload = false;
                Control.downloader.NewDownload(ss.prefabName, default(Vector3), false);

            }
            else if (Control.downloader.IsDone())
            {
                bornQueue.Dequeue();
                GameObject newCollect = Control.downloader.GetGameObject();
                Control.collectionManager.AddScriptAndSetData(newCollect, ss);

            }
        }
		public void CreateMachanism( BornSync ss, Queue bornQueue )
		{
			if (ss.isload)
			{
				ss.isload = false;
                Control.downloader.NewDownload(ss.prefabName, default(Vector3), false);
					
			}
			else if (Control.downloader.IsDone())
			{
				bornQueue.Dequeue();
				GameObject newMachanism = Control.downloader.GetGameObject();
				Control.mechanismManager.AddMachanismToScene(newMachanism, ss);

			}
		}
		/// <summary>
		/// Scene events already in sceneEvents are skipped, except stores, which may be created
		/// again. If the download cannot start, a new empty GameObject receives the event component
		/// instead.
		/// </summary>
		public void CreateSceneEvent( BornSync ss,Queue bornQueue )
		{
			if ( Control.sceneManager.sceneEvents.ContainsKey((int)ss.id) && ss.smallType!=EVENT_STROE ) 
			{
				bornQueue.Dequeue();
				return;
			}
			if (ss.isload)
			{
				ss.isload = false;
                if (!Control.downloader.NewDownload(ss.prefabName, ss.position, false))
                {
                    bornQueue.Dequeue();
                    CreateSceneEvent(ss, new GameObject());
                }
			}
			else if (Control.downloader.IsDone())
			{
				bornQueue.Dequeue();
				GameObject newEvent = Control.downloader.GetGameObject();
                CreateSceneEvent(ss, newEvent);

			}
		}

        /// <summary>
        /// Rotates and scales the event object and attaches a component chosen by smallType: walls
        /// (type 14 starts closed), portals (open when serialNumber is negative, closed otherwise),
        /// stores, and seven-star portals. Walls and both portal types go into sceneEvents under
        /// the id, which is what the duplicate check in the public overload reads; stores go to
        /// allStroes instead.
        /// </summary>
        private void CreateSceneEvent(BornSync ss, GameObject eve)
        {
            if (eve != null)
            {
                Quaternion dir = Quaternion.identity;
                dir.eulerAngles = new Vector3(ss.dir.x, ss.dir.y, ss.dir.z);
                eve.transform.rotation = dir;
                eve.transform.localScale = new Vector3(ss.scale.y, ss.scale.y, ss.scale.z);
                if (ss.smallType == EVENT_WALL || ss.smallType == EVENT_SEVENSTAR_WALL)//墙
                {
                    WallState wallState = eve.AddComponent<WallState>();
                    if (wallState != null)
                    {
                        Control.sceneManager.sceneEvents.Add((int)ss.id, wallState);
                        if (ss.smallType == 14)
                        {
                            wallState.ChangeState(EVENT_STATE_CLOSE);
                        }
                    }
                }
                else if (ss.smallType == EVENT_PORTAL)//传送门
                {
                    PortalState portalState = eve.AddComponent<PortalState>();
                    if (portalState != null)
                    {
                        portalState.InitData(ss);
                        if (ss.serialNumber < 0)
                        {
                            portalState.ChangeState(EVENT_STATE_OPEN);
                        }
                        else
                        {
                            portalState.ChangeState(EVENT_STATE_CLOSE);
                        }
                        Control.sceneManager.sceneEvents.Add((int)ss.id, portalState);
                    }
                }
                else if (ss.smallType == EVENT_STROE)//商店
                {
                    StroeState stroeState = eve.AddComponent<StroeState>();
                    eve.transform.localScale *= 1.5f;// 官方的商店太小 得再变大点幂
                    Control.sceneManager.allStroes.Add(stroeState);
                }
                else if (ss.smallType == EVENT_SEVENSTAR_PORTAL)//七星落地传送门
                {
                    StarPortalState stroeState = eve.AddComponent<StarPortalState>();
                    stroeState.InitData(ss);
                    Control.sceneManager.sceneEvents.Add((int)ss.id, stroeState);
                }
            }
        }

		/// <summary>
		/// Forwards to the owner's MilitaryState. Unknown roles are ignored.
		/// </summary>
		public void TakeMountBack(long role, long guid)
		{
			if ((!allActorScript.ContainsKey(role)))return;

			MilitaryState script = (MilitaryState)allActorScript[role];
			if (script != null)
			{
				script.TakeMountBack(guid, false);
			}
		}

		/// <summary>
		/// For the local player, the wing manager is also told that the wing is no longer summoned.
		/// </summary>
		public void TakeWingBack(long role, int guid)
		{
			if ((!allActorScript.ContainsKey(role)))
			{
				return;
			}
			MilitaryState script = (MilitaryState)allActorScript[role];
			if (script != null)
			{
				script.TakeWingBack();
			}
			if (role == PlayerManager.player.id)
			{
				PlayerManager.wingManager.SetCurrSummonWing(guid, false);
			}
	}

		/// <summary>
		/// Towers. Only entries with smallType 101 are checked for a duplicate id. The tower takes
		/// its rotation, scale and position from the sync data, then gets a TowerState and a visual
		/// that follows it.
		/// </summary>
		public void CreateTower(BornSync ss, Queue bornQueue)
		{
			if (allActor.ContainsKey(ss.id) && ss.smallType==101)
			{
				bornQueue.Dequeue();
				return;
			}
			if (ss.isload)
			{
				ss.isload = false;
                if (!Control.downloader.NewDownload(ss.prefabName, default(Vector3), false))
                {
                    bornQueue.Dequeue();
                }

			}
			else if (Control.downloader.IsDone())
			{
				bornQueue.Dequeue();
				GameObject tower = Control.downloader.GetGameObject();
				Quaternion dir = Quaternion.identity;
				dir.eulerAngles = new Vector3(ss.dir.x, ss.dir.y, ss.dir.z);
				tower.transform.rotation = dir;
				tower.transform.localScale = ss.scale;
				tower.transform.position = ss.position;

				if (tower != null)
				{
					TowerState towerState = tower.AddComponent<TowerState>();
					if (towerState != null)
					{
						towerState.InitData(ss);
						
						allActor.Add(ss.id, tower);
						allActorScript.Add(ss.id,towerState);
					}
					Control.skillManager.AddVisualEffect(ss.blindVisual, tower, EBlindType.EBlindFollowPos, 0, 0, null);
				}
			}
		}
		#endregion

		#region Delete

		/// <summary>
		/// Removes only the allActor entry; the GameObject and its allActorScript entry are left as
		/// they are.
		/// </summary>
		public void DeleteActor( int id )
		{
			if (allActor.ContainsKey(id))
			{
				allActor.Remove(id);
			}
		}

		/// <summary>
		/// Scene teardown. It destroys every tracked object, resets the load gates so the next
		/// scene goes through the local player and first roles again, and clears the actor maps,
		/// the touch target, pending born entries, catchable pets and the request throttle.
		/// localPlayerBornQueue and the sync queues are not cleared.
		/// </summary>
		public void DeleteAllActor()
		{
			foreach(GameObject item in allActor.Values)
			{
				Destroy(item);
			}

            isLocalPlayerLoaded = false;
            isFirstRolesLoaded = false;
            
			allActor.Clear();
			allActorScript.Clear();
            Control.sceneManager.SetTouchObject(-1, null, null);
			actorBornQueue.Clear();
			firstBornQueue.Clear();
            petForCatch.Clear();
			reqRole.Clear();
		}

		#endregion
	
		#region Find

		/// <summary>
		/// Returns null for an unknown id.
		/// </summary>
		public GameObject FindActor( long id )
		{
			if (allActor.ContainsKey(id))
			{
				return allActor[id];
			}
			return null;
		}

		/// <summary>
		/// For an unknown id it returns Vector3.zero with isActorExist false, so callers have to
		/// check the flag rather than the position.
		/// </summary>
		public Vector3 FindActorPos( long id, out bool isActorExist)
		{
			if ( allActor.ContainsKey( id ))
			{
				isActorExist = true;
				return allActor[id].transform.position;
			}
			isActorExist = false;
			return Vector3.zero;
		}

        public IMonoBehaviour FindActorScript(long id)
        {
            if (allActorScript.ContainsKey(id))
            {
                return allActorScript[id];
            }
            return null;

        }
		//选取最近的怪物
		public void FindMonster()
		{
			// Scans every tracked object tagged "Monster" for the closest one within 1000 units.
			// The player pathfinds to it only if it is more than 5 units away; with monsters at 3
			// and 40 units, the nearest is 3, so no move starts.
			GameObject min = null;
			float minDis = 1000.0f;
			foreach( GameObject go in allActor.Values )
			{
				if (go.tag.Equals("Monster")) 
				{
					float distance = Vector3.Distance(go.transform.position, PlayerManager.playerPos.position);
					if  (Mathf.Abs(distance) < minDis)
					{
						min = go;
						minDis = distance;
					}
				}
			}
			if ( min != null && minDis > 5.0f)
			{
				PlayerManager.playerState.navMeshTarget = min.transform.position;

				PlayerManager.playerState.DoWaypoint( min.transform.position, null, -1f );			
			}

		}
		#endregion

		#region Move
		public bool IsActorExist( int id )
		{
			if (allActor.ContainsKey(id))
			{
				return true;
			}
			return false;
		}
				
		/// <summary>
		/// Queues the state for FixedUpdate, which delivers it to the script registered under its
		/// id.
		/// </summary>
		public void SynActor( SyncState syncState )
		{
			actorSyncQueue.Enqueue( syncState );
		}


		public void AddMoveActor( int id, int findroad, float x, float y, float z )
		{
			MoveActor moveActor = null;
			moveActorQueue.Enqueue(moveActor);
			
		}

		public void RecordDieMonster(int sn)
		{ 
			
		}

		#endregion

		#region FreeAll

		/// <summary>
		/// Session reset: it resets every listed manager and static cache, clears drops, stops
		/// scene music and audio, leaves the homeland and forces a garbage collection. The actor
		/// maps are not cleared here; DeleteAllActor does that.
		/// </summary>
		public void FreeData()
		{
            Control.fightGUI.ResetTwinkler();
            Control.scheduleHelperManager.ResetActivityNotify();
            SceneManager.NextSceneAutoGUIBigTypeLimit = 0;
            SceneManager.NextSceneAutoOpenGUI = null;
			Control.eventTimerManager.Clear();
			Control.playerManager.Reset();
			Control.packageManager.Reset();
			Control.equipmentManager.Reset(); 
			Control.generalManager.Reset();
			Control.businessManager.Reset();
			Control.officerManager.Reset();
			Control.dailyAnswerManager.Reset();
			Control.onLineAwardManager.Reset();
			Control.recommendManager.Reset();
			Control.vipManager.Reset();
			Control.dailyLoginManager.Reset();
			Control.alphardSystemManager.Reset();
			ChooseTrialsGUI.FreeData();
			ChooseLimitTowerGUI.FreeData();
			Control.tipsGuildManager.Reset();
			allDrops.Clear();
			FubenMapGUI.ClearFubenInfo();
			ChooseTrialsGUI.ClearTrialsInfo();
			ChooseLimitTowerGUI.ClearInfo();
			ChooseTowerGUI.ClearTowerInfo();
			Control.clanManager.Clear();
            PlayerManager.petManager.FreeData();
            PlayerManager.mountManager.FreeData();
			PlayerManager.hadGetPassiveSkillData = false;
			Resource.aLoadingTips = null;
			Control.gmSystemManager.ClearGM(); 
			ChatSystemGUI.Reset();
			ChatSystemManager.Reset();
			FriendsManager.Reset();
			Control.mailManager.Reset();
			GuildManager.Reset();
			CSBattleManager.Reset();
			RankManager.Clear();
			Control.sevenStarManager.FreeData();
			ArenacontestGUI.ClearBattleLog();
			ArenacontestManager.hadCreateEndEvent = false;
			Control.lotteryManager.Reset();
			Control.signInManager.Reset();
			Control.spiritManager.Reset();
			Control.feteManager.Reset();
			GrabBagManager.Reset();
			Control.rechargeAwardsManager.Reset();
            Control.rechargeAwardsManager.ResetNotify();
            Control.rechargeAwardsManager.ResetActBtns();
            Control.rechargeAwardsManager.ResetRanking();
            Control.scheduleHelperManager.Reset();
            Control.festEventsManger.Reset();
            MechanismManager.Clear();
            Control.taskManager.Clear();
            Control.npcManager.Clear();
			Control.audioManager.SetSceneMusics(null,null,EMUSIC_PLAY_MODE.EMUSIC_PLAY_RANDOM,0);
			Control.audioManager.ClearAllAudio();
			PlayerManager.mentorshipManager.FreeData();
			Control.homelandManager.FreeRoleSelfData();
			Control.homelandManager.QuitHomelane();
			PlayerManager.wingManager.FreeData();
			GC.Collect();
		}

		/// <summary>
		/// Full logout: it turns off guides and timers, runs FreeData, frees the scene, loads
		/// "Login", logs out, drops the role lists and sets the status to login. Depending on
		/// Config.enableUCLogin it then opens UserLoginGUI or switches the status to STATUS_LOGO.
		/// </summary>
		public void QuitAccountFreeData()
		{
			Control.guideManager.Disable();
			Control.eventTimerManager.EnableTimer(false);
			FreeData();
			Control.sceneManager.FreeScene();
			Application.LoadLevel("Login");
			Control.messageHandler.Logout();
			PlayerManager.AlreadyCreateRoleList = null;
			PlayerManager.CanCreateRoleList = null;
			PlayerManager.curShowRoleGameObj = null;
			PlayerManager.allRoleBornSyncState = null;
			Control.gameStatus = Control.STATUS_LOGIN ;
			Control.sceneManager.GetCamera();
            Control.guiManager.CloseAllGUI();
            if (!Config.enableUCLogin)
            {
                Control.guiManager.OpenGUI(new UserLoginGUI());
            }
            else
            {
                Control.gameStatus = Control.STATUS_LOGO;
            }
            Control.audioManager.PlayMusic(EMUSIC_TYPE.EMUSIC_LOGIN);
		}

		/// <summary>
		/// Goes back to server selection: it logs out, destroys the role selection models, frees
		/// the scene, loads "Login" and opens ServerFirstChoiceGUI(false). FreeData is not called
		/// on this path.
		/// </summary>
		public void BackToSelectServer()
		{
			Control.eventTimerManager.EnableTimer(false);
			Control.messageHandler.Logout();
			if(PlayerManager.allRoleGameObjDic != null)
			{
				foreach(GameObject item in PlayerManager.allRoleGameObjDic.Values)
				{
					Destroy(item);
				}
			}
			PlayerManager.AlreadyCreateRoleList = null;
			PlayerManager.CanCreateRoleList = null;
			Control.sceneManager.FreeScene();
			Application.LoadLevel("Login");
			Control.guiManager.CloseAllGUI();
			ServerFirstChoiceGUI gui = new ServerFirstChoiceGUI(false);
			Control.guiManager.OpenGUI(gui);
			Control.audioManager.PlayMusic(EMUSIC_TYPE.EMUSIC_LOGIN);
		}
		#endregion


		#region Republic

        /// <summary>
        /// Hiding marks only other players that are inside a safe zone. Unhiding clears the flag on
        /// every other player that has it set, wherever they stand. The local player and non-player
        /// actors are skipped.
        /// </summary>
        public void SetIsHideOtherPlayerInSafeZone(bool hide)
        {
            if (hide)
            {
                foreach (IMonoBehaviour ss in allActorScript.Values)
                {
                    if (ss == null || !(ss is MilitaryState) || (ss is PlayerState))
                    {
                        continue;
                    }
                    if (!(ss is OtherPlayerState))
                    {
                        continue;
                    }
                    OtherPlayerState player = (OtherPlayerState)ss;
                    if (player.IsInSafeZone())
                    {
                        player.HideInSafeZone = true;
                    }
                }
            }
            else
            {
                foreach (IMonoBehaviour ss in allActorScript.Values)
                {
                    if (ss == null || !(ss is MilitaryState) || (ss is PlayerState))
                    {
                        continue;
                    }
                    if (!(ss is OtherPlayerState))
                    {
                        continue;
                    }
                    OtherPlayerState player = (OtherPlayerState)ss;
                    if (player.HideInSafeZone)
                    {
                        player.HideInSafeZone = false;
                    }
                }
            }
        }
		
		/// <summary>
		/// The request sends the scene, role and daemon byte as message 2106. In the response,
		/// status 0 turns each entry into a move, and status -1 turns each listed id into a
		/// destroy; both read one int and two floats per entry.
		/// </summary>
		public void HandleRoleSceneMoveSync(bool isReq, int roleID, byte daemon, Message reMsg = null)
		{
			if (isReq )
			{
                Message message = new Message(2106);
				message.PutInt(SceneManager.serverSceneID);
				message.PutInt(roleID);
                message.PutByte(daemon);
				message.Send();
				message = null;
			}
			else
			{
				short state = reMsg.GetShort();
				if (state == 0)
				{
					short len = reMsg.GetShort();
					for (int i = 0; i < len; i++)
					{
						MoveSync ms = new MoveSync();
						ms.actorId = reMsg.GetInt();
						// The two floats are x and z; HandleActorSync maps endPos.y onto the world
						// z axis.
						ms.endPos = new Vector2(reMsg.GetFloat(), reMsg.GetFloat());
						this.SetMoveSyncState(ms);
					}
				}
				else if (state == -1)
				{
					short len = reMsg.GetShort();
					for (int i = 0; i < len; i++)
					{
						MoveSync ms = new MoveSync();
						ms.actorId = reMsg.GetInt();
						ms.endPos = new Vector2(reMsg.GetFloat(), reMsg.GetFloat());
						this.SetDestroySyncState(ms.actorId);
					}
				}
			}
		}

		/// <summary>
		/// Each entry is an id, a start (x, z), an end (x, z) and a long start time, queued as a
		/// move.
		/// </summary>
		public void HandleRoleFubenMoveSync(Message reMsg)
		{
			short len = reMsg.GetShort();
			for (int i = 0; i < len; i++)
			{
				MoveSync ms = new MoveSync();
				ms.actorId = reMsg.GetInt();
				ms.startPos = new Vector2(reMsg.GetFloat(), reMsg.GetFloat());
				ms.endPos = new Vector2(reMsg.GetFloat(), reMsg.GetFloat());
				ms.startTime = reMsg.GetLong();
				this.SetMoveSyncState(ms);
			}
		}

		/// <summary>
		/// The request is message 2211 with the scene data id, scene id and role. In the reply,
		/// states 0 to 3 share one layout and are read in full before branching, so the reader
		/// stays aligned: 1 destroys, 2 moves with isReqRolePos set, 3 queues a death with killer
		/// -1, and 0 is a plain move.
		/// </summary>
		public void HandleRoleFubenMoveSync(bool isReq, long role, Message reMsg = null)
		{
			if (isReq)
			{
				Message message = new Message(2211);
				message.PutInt(SceneManager.sceneDataId);
				message.PutLong(SceneManager.sceneID);
				message.PutLong(role);
				message.Send();
				message = null;
			}
			else 
			{
				short state = reMsg.GetShort();

				switch (state)
				{
					case 0://都是单个对象寻路
					case 1:
					case 2:
					case 3:
					{
						long sceneID = reMsg.GetLong();
						MoveSync ms = new MoveSync();
						ms.actorId = reMsg.GetLong();
						ms.startPos = new Vector2(reMsg.GetFloat(), reMsg.GetFloat());
						ms.endPos = new Vector2(reMsg.GetFloat(), reMsg.GetFloat());
						ms.moveSpeed = reMsg.GetFloat();
						ms.lGoalId = reMsg.GetLong();
						ms.startTime = reMsg.GetLong();
						switch (state)
						{
							case 1://消除
								this.SetDestroySyncState(ms.actorId);
								break;
							case 2://召唤boss
								ms.isReqRolePos = true;
								this.SetMoveSyncState(ms);
								break;
							case 3://死亡
								DeathSync ds = new DeathSync();
								ds.lRoleId = ms.actorId;
								ds.lKiller = -1;
								this.SetDeathSync(ds);
								break;
							default:
								this.SetMoveSyncState(ms);
								break;
						}
					}
						break;
					default:
						break;
				}
			}	
		}

		/// <summary>
		/// Announces a wave of monsters. If the caster is known, its skill action plays once and
		/// the returned value becomes the wave's delay. Each monster is read, placed on the
		/// terrain, completed from scene data and has its visuals preloaded. The skill visuals that
		/// follow the list are loaded at the end.
		/// </summary>
		public void HandleMonsterBorn(Message reMsg)
		{
            short state = reMsg.GetShort();
            
			if (state == 0)
			{
                int iBirth = reMsg.GetInt();
                // This long is read to keep the reader aligned; its value is not used.
                reMsg.GetLong();
                long lCastRole = reMsg.GetLong();
                long lBornTarget = reMsg.GetLong();
                int id = reMsg.GetInt();
                float fBirth = -1;//怪物出生延迟时间
                if ((lCastRole != -1) && allActorScript.ContainsKey(lCastRole))
                {
                    //有出生回调技能，计算怪物出生延迟时间
                    MilitaryState script = (MilitaryState)allActorScript[lCastRole];
                    if (script != null)
                    {
                        fBirth = script.DisplayAction(id, WrapMode.Once, 0f, 1);
                    }
                }
                short size = reMsg.GetShort();
                // Adds this wave's size to the static total.
                iMonsterCount += size;
                for (int i = 0; i < size; i++)
				{
					BornSync ss = new BornSync();

					ss.bigType = ACTOR_MONSTER;
                    ss.isBrush = true;
                    ss.fDelay = fBirth;
                    ss.lBrushCast = lCastRole;
                    ss.lBrushTarget = lBornTarget;
					ss.id = reMsg.GetLong();
                    ss.isBrush = false;
					ss.inSceneId			= reMsg.GetInt();
					ss.templateId			= reMsg.GetInt();
					ss.bornCamp 
                        = ss.camp				= reMsg.GetByte();
					ss.level				= reMsg.GetShort();
					ss.healthPoint			= reMsg.GetInt();
					ss.magicPoint			= reMsg.GetInt();
					ss.maxHealthPoint		= reMsg.GetInt();
					ss.maxMagicPoint		= reMsg.GetInt();
					ss.recoveryHP			= reMsg.GetInt();
					ss.recoveryMP			= reMsg.GetInt();
					ss.attack				= reMsg.GetInt();
					ss.defense				= reMsg.GetInt();
					ss.attInterval			= reMsg.GetFloat();
					ss.velocity				= reMsg.GetFloat();
					ss.poFang				= reMsg.GetInt();	
					ss.hit					= reMsg.GetInt();
					ss.dodge				= reMsg.GetInt();
					ss.crit					= reMsg.GetInt();
					ss.defenseNeed			= reMsg.GetInt();
					ss.dodgeNeed			= reMsg.GetInt();
					ss.critNeed				= reMsg.GetInt();
					ss.position				= new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
					Utils.GetTerrainPos(ref ss.position);
					Control.sceneManager.InitMonsterData(ref ss, true);
                    Control.skillManager.LoadModelVisuals(ss.modelName);
					Control.skillManager.LoadVisual(ss.blindVisual);
                    Control.skillManager.LoadVisual(ss.iDeathVisual);
					Control.skillManager.LoadVisual(ss.iBornVisual);
                    // With no caster, -1 + 1 gives 0 and the monster is queued at once; if the
                    // caster's action returns 0.5, the delay becomes 1.5 and the entry goes to
                    // skillManager.AddActorBornSync.
                    ss.fDelay += 1;//大于0表示等待时间，创建怪物要能给0
					if (ss.fDelay <= 0)
					{
						Control.actorManager.SetActorBornSyncState(ss);
					}
					else 
					{
						Control.skillManager.AddActorBornSync(ss);
					}
					Control.skillManager.AddVisualEffect(ss.iBornVisual, ss.position, 0, -1);
				}
                isMonsterBorn = true;
                Control.skillManager.LoadSkillVisuals(reMsg);
			}
		}
        /// <summary>
        /// Same flow as HandleMonsterBorn, for summoned pets with a fuller record per pet. Here
        /// fDelay is not raised by 1: the default of -1, or a caster value of 0, queues the pet at
        /// once, and any positive value delays it through skillManager.
        /// </summary>
        public void HandleSummonPet(Message reMsg)
        {
            short state = reMsg.GetShort();

            if (state == 0)
            {
                int iBirth = reMsg.GetInt();
                reMsg.GetLong();
                long lCastRole = reMsg.GetLong();
                long lBornTarget = reMsg.GetLong();
                int id = reMsg.GetInt();
                float fBirth = -1;//怪物出生延迟时间
                if ((lCastRole != -1) && allActorScript.ContainsKey(lCastRole))
                {
                    //有出生回调技能，计算怪物出生延迟时间
                    MilitaryState script = (MilitaryState)allActorScript[lCastRole];
                    if (script != null)
                    {
                        fBirth = script.DisplayAction(id, WrapMode.Once, 0f, 1);
                    }
                }
                short iSize = reMsg.GetShort();
                iMonsterCount += iSize;
                for (int i = 0; i < iSize; i++)
                {
                    BornSync ss = new BornSync();
                    ss.bigType = ACTOR_PET;
                    ss.isBrush = true;
                    ss.fDelay = fBirth;
                    ss.lBrushCast = lCastRole;
                    ss.lBrushTarget = lBornTarget;
                    ss.id = reMsg.GetLong();
                    ss.templateId = reMsg.GetInt();
                    ss.name = reMsg.GetString();
                    ss.strIcon = reMsg.GetString();
                    ss.modelName = reMsg.GetString();
                    ss.materialType = reMsg.GetByte();
                    ss.smallType = reMsg.GetByte();
                    ss.level = reMsg.GetInt();
                    ss.healthPoint = reMsg.GetInt();
                    ss.magicPoint = reMsg.GetInt();
                    ss.maxHealthPoint = reMsg.GetInt();
                    ss.maxMagicPoint = reMsg.GetInt();
                    ss.recoveryHP = reMsg.GetInt();
                    ss.recoveryMP = reMsg.GetInt();
                    ss.attack = reMsg.GetInt();
                    ss.defense = reMsg.GetInt();
                    ss.attInterval = reMsg.GetFloat();
                    ss.velocity = reMsg.GetFloat();
                    ss.hit = reMsg.GetInt();
                    ss.poFang = reMsg.GetInt();
                    ss.dodge = reMsg.GetInt();
                    ss.crit = reMsg.GetInt();
                    ss.defenseNeed = reMsg.GetInt();
                    ss.dodgeNeed = reMsg.GetInt();
                    ss.critNeed = reMsg.GetInt();
                    ss.alert = reMsg.GetFloat();
                    ss.position = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
                    ss.dir = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
                    ss.eventID = reMsg.GetInt();
                    ss.bornCamp
                        = ss.camp = reMsg.GetByte();
                    ss.serialNumber = reMsg.GetInt();
                    ss.figureRadius = reMsg.GetFloat();
                    ss.size = reMsg.GetFloat();
                    // Colour channels arrive as shorts from 0 to 255 and are divided by 255, so
                    // 255 gives 1.0 and 51 gives 0.2.
                    ss.skinColor = new Color((float)reMsg.GetShort() / 255, (float)reMsg.GetShort() / 255, (float)reMsg.GetShort() / 255);
                    ss.blindVisual = reMsg.GetInt();
                    ss.isHaveSlowMotion = (reMsg.GetByte() == 1);
                    ss.iDeathType = reMsg.GetByte();
                    ss.iDeathVisual = reMsg.GetInt();
                    ss.deathDis = reMsg.GetFloat();
                    ss.iBornVisual = reMsg.GetInt();
                    ss.bornAction = reMsg.GetString();
                    Control.skillManager.LoadModelVisuals(ss.modelName);
                    Control.skillManager.LoadVisual(ss.blindVisual);
                    Control.skillManager.LoadVisual(ss.iDeathVisual);
                    if (ss.fDelay <= 0)
                    {
                        Control.actorManager.SetActorBornSyncState(ss);
                    }
                    else
                    {
                        Control.skillManager.AddActorBornSync(ss);
                    }
                }
                isMonsterBorn = true;
                Control.skillManager.LoadSkillVisuals(reMsg);
            }
        }
        /// <summary>
        /// A successful disband queues the pet's id for destruction.
        /// </summary>
        public void HandleDisbandPet(Message reMsg)
        {
            short state = reMsg.GetShort();
            if (state == 0)
            {
                long lGuid =reMsg.GetLong();
                SetDestroySyncState(lGuid);
            }
        }

		/// <summary>
		/// Removes every listed role except the local player and, in athletics scenes, also takes
		/// it out of the athletics manager.
		/// </summary>
		public void HandleRoleExitSceneSync(Message reMsg)
		{
			short len = reMsg.GetShort();
			for (int i = 0; i < len; i++)
			{
				int id = reMsg.GetInt();
				if (id != PlayerManager.player.id)
				{
					this.SetDestroySyncState(id);
					if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.Athletics))
					{
						Control.athleticsManager.ExitAthletics(id);
					}
				}
			}
		}
	
		/// <summary>
		/// Requests data for each listed role that is not spawned yet; with no actors at all, every
		/// id is requested. ReqRoleData limits how often the same id is requested.
		/// </summary>
		public void HandleWildEntitySync(Message reMsg)
		{
			short len = reMsg.GetShort();
			if (allActor == null || allActor.Count < 1)
			{
				for (int i = 0; i < len; i++)
				{
					long role = reMsg.GetLong();
					ReqRoleData(role);
				}
			}
			else 
			{
				for (int i = 0; i < len; i++)
				{
					long role = reMsg.GetLong();
					if (!allActor.ContainsKey(role))
					{
						ReqRoleData(role);
					}
				}
			}
		}

		/// <summary>
		/// The request is message 2207 with the scene and role. A successful reply carries hp and
		/// mp for each role, forwarded as RoleDataSync to spawned roles only.
		/// </summary>
		public void HandleRoleDataSync(bool isReq, long role, Message reMsg)
		{
			if (isReq)
			{
				Message message = new Message(2207);
				message.PutLong(SceneManager.sceneID);
				message.PutLong(role);
				message.Send();
				message = null;
			}
			else
			{
				short state = reMsg.GetShort();
				switch (state) {
					case 0:
						long sceneID = reMsg.GetLong();
						short num = reMsg.GetShort();
						for (int i = 0; i < num; i++)
						{
							RoleDataSync rds = new RoleDataSync();
							rds.lRoleId = reMsg.GetLong();
							rds.iHp = reMsg.GetInt();
							rds.iMp = reMsg.GetInt();
							if(allActorScript.ContainsKey(rds.lRoleId)){
								IMonoBehaviour script = allActorScript[rds.lRoleId];
								script.MessageControl(rds);
							}
						}
						break;
					case -1:
						break;
					case -2:
						break;
					default:
						break;
				}
			}
		}

		/// <summary>
		/// Builds an AttackSync marked isSync, with the skill looked up by id, and queues it for
		/// the role's script; other states are ignored.
		/// </summary>
		public void HandleAttackSync(Message reMsg)
		{
			short state = reMsg.GetShort();
			switch (state)
			{
				case 0:
					reMsg.GetLong();//sceneID
					    AttackSync asc = new AttackSync();
                        asc.isSync = true;
						asc.lRoleId = reMsg.GetLong();
						asc.iSkillId = reMsg.GetInt();
                        asc.skill = Skill.Clone(Control.skillManager.GetSkill(asc.iSkillId));
						asc.iAttackNumber	= reMsg.GetInt();
						// The seed is read as an int and reinterpreted as uint, so -1 becomes
						// 4294967295.
						asc.iSeed = (uint)reMsg.GetInt();
					    asc.goalPos = new Vector2(reMsg.GetFloat(), reMsg.GetFloat());
						asc.lStartTime = reMsg.GetLong();
						this.SetAttackSync(asc);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Decodes a hit result and passes it straight to resultSyncManager, not through a queue.
		/// Roles that dodged are listed once each, and results are grouped by hit role in arrival
		/// order, so one role can have several Results. The skill type and stride visual come from
		/// the local skill table when that skill is known.
		/// </summary>
		public void HandleHitSync(Message reMsg)
		{
			short state = reMsg.GetShort(); 
			switch (state)
			{
				case 0: 
					reMsg.GetLong();//sceneID
                    FlutterResultSync frs = new FlutterResultSync();
                    frs.lCastRole = reMsg.GetLong();
                    frs.iSkillId = reMsg.GetInt();
					frs.iAttackNumber = reMsg.GetInt();
					frs.iSeed = (uint)reMsg.GetInt();
					frs.iHitCount = reMsg.GetInt();
					frs.lHitTime = reMsg.GetLong();
					//dodge
					int hitDoge = reMsg.GetShort();
					frs.rolesHadDodge = new List<long>();
					for (int i = 0; i < hitDoge; i++)
					{ 
						long role = reMsg.GetLong();
						if (frs.rolesHadDodge.Contains(role))
						{
							continue;
						}
						frs.rolesHadDodge.Add(role);
					}
					Skill skill = Control.skillManager.GetSkill(frs.iSkillId);
					if (skill != null)
					{
						frs.skillType = skill.bigType;
						frs.iStrideVisual =skill.iStrideVisual;
					}
					//结果
					frs.hitResult = new Dictionary<long, List<Result>>();
					int count = reMsg.GetShort();
					for (int i = 0; i < count; i++)
					{
						Result result = new Result();
						result.lHitRole = reMsg.GetLong();
						result.iEffectId = reMsg.GetInt();
						result.isCrit = reMsg.GetByte() > 1;
						result.isStride = (reMsg.GetByte() == 1);
						result.fFirValue = reMsg.GetFloat();
						result.fSecValue = reMsg.GetFloat();
						if (!frs.hitResult.ContainsKey(result.lHitRole))
						{
							frs.hitResult.Add(result.lHitRole, new List<Result>());
						}
						// The list for a role is created the first time that role appears in this
						// message.
						frs.hitResult[result.lHitRole].Add(result);
					}
                    Control.resultSyncManager.ProcessSync(frs);
					break;
				default:
					break;
			}		
		}

        /// <summary>
        /// A successful interrupt is queued and handed to the role's script in FixedUpdate.
        /// </summary>
        public void HandleSkillInterruptSync(Message msg)
        {
            short state = msg.GetShort();
            switch (state)
            {
                case 0:
                    msg.GetLong();//sceneID
                    InterruptSync interrupt = new InterruptSync();
                    interrupt.lRoleId = msg.GetLong();
                    interrupt.iSkillId = msg.GetInt();
                    this.SetInterruptSync(interrupt);
                    break;
                case -1:
                    break;
                case -2:
                    break;
                default:
                    break;
            }
        }

		public void HandleSkillMoveSync(Message msg) 
		{
			short state = msg.GetShort();
			switch (state)
			{
				case 0:
					msg.GetLong();//sceneID;
					SkillMoveSync sms = new SkillMoveSync();
					sms.lRoleId = msg.GetLong();
					sms.iSkillID = msg.GetInt();
					sms.iAttackNumber = msg.GetInt();
					sms.startPos = new Vector3(msg.GetFloat(), 0, msg.GetFloat());
					sms.speed = new Vector3(msg.GetFloat(), 0, msg.GetFloat());
					sms.fAcceleration = msg.GetFloat();
					sms.fMaxDis = msg.GetFloat();
					IMonoBehaviour script = FindActorScript(sms.lRoleId);
					break;
				case -1:
					break;
				case -2:
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Ignored while PlayerManager.isInScene is true. The local player's death goes straight to
		/// its PlayerState, and other deaths are queued; either way the local player's attack
		/// target logic is told of it.
		/// </summary>
		public void HandleRoleDeathSync(Message msg)
		{
			short state = msg.GetShort();
			switch (state)
			{
				case 0:
					if (PlayerManager.isInScene)
					{
						return;
					}
					msg.GetLong();//sceneID;
					DeathSync ds = new DeathSync();
					ds.lRoleId = msg.GetLong();
					ds.dieType = (EDieType)msg.GetByte();
					ds.lKiller = msg.GetLong();
					if (ds.lRoleId == PlayerManager.player.id)
					{
						PlayerManager.playerState.MessageControl(ds);
					}
					else 
					{
                        SetDeathSync(ds);
					}
                    PlayerManager.playerState.HandleAttackTargetDeath(ds.lRoleId); 
					break;
                case -1:
                default:
                    break;
			}
		}

        /// <summary>
        /// Applies an equipment-related visual level to a spawned role's MilitaryState; messages
        /// for unknown roles are read and then dropped.
        /// </summary>
        public void HandleGoldenGeneralCountSync(Message msg)
        {
            long lRole = msg.GetLong();
            byte kind = msg.GetByte();
            if (allActorScript.ContainsKey(lRole))
            {
                MilitaryState script = (MilitaryState)allActorScript[lRole];
                if (script != null)
                {
                    script.ModifyExtraVisual(ExtraVisual.EGoldenGeneral, kind, null, false);
                }
            }
        }

        public void HandleEnhancedLevelSync(Message msg)
        {
            long lRole = msg.GetLong();
            int level = msg.GetShort(); 
            if (allActorScript.ContainsKey(lRole))
            {
                MilitaryState script = (MilitaryState)allActorScript[lRole];
                if (script != null)
                {
                    script.ModifyExtraVisual(ExtraVisual.EStrengthen, level, null, false);
                }
            }
        }

        public void HandleSpiritLevelSync(Message msg)
        {
            long lRole = msg.GetLong();
            byte level = msg.GetByte(); 
            if (allActorScript.ContainsKey(lRole))
            {
                MilitaryState script = (MilitaryState)allActorScript[lRole];
                if (script != null)
                {
                    script.ModifyExtraVisual(ExtraVisual.ESpirit, level, null, false);
                }
            }
        }

		/// <summary>
		/// The request is message 2300 with the role id. The reply is acted on only inside a scene:
		/// a success builds an ACTOR_OTHER_PLAYER born entry, with title and fashion lists each
		/// preceded by their count, queues it, and applies the weapon id and level through
		/// WeaponForgeManager.
		/// </summary>
		public void HandleReqSceneRoleData(bool isReq, int roleId, Message reMsg)
		{
			if (isReq)
			{
				Message message = new Message(2300);
				message.PutInt(roleId);
				message.Send();
				message = null;
			}
			else
			{
				short state = reMsg.GetShort();
				if (!PlayerManager.isInScene)
				{
					return;
				}
				switch (state) 
				{
					case 0:
						BornSync ss = new BornSync();
						ss.bigType = ActorManager.ACTOR_OTHER_PLAYER;
						ss.id = reMsg.GetLong();
						ss.name = reMsg.GetString();
						ss.vipLevel = reMsg.GetByte();
						ss.modelName = reMsg.GetString();
						ss.strIcon = reMsg.GetString();
						ss.profession = reMsg.GetByte();
						ss.isInvisible = (reMsg.GetByte() == 1);
						ss.level = reMsg.GetShort();
						ss.velocity = reMsg.GetFloat();
						ss.healthPoint	= reMsg.GetInt();
						ss.maxHealthPoint = reMsg.GetInt();
						ss.magicPoint = reMsg.GetInt();
						ss.maxMagicPoint = reMsg.GetInt();
						ss.size = reMsg.GetFloat();
						ss.goldenGeneral = reMsg.GetByte();
						ss.enhancedLevel = reMsg.GetShort();
						ss.spirit = reMsg.GetByte();
						// Only x and z arrive, so y stays 0 here.
						ss.position = new Vector3(reMsg.GetFloat(), 0, reMsg.GetFloat());
						ss.strGuild = reMsg.GetString();
						ss.guildDuty = reMsg.GetByte();
						ss.strGuildTex = reMsg.GetString();
						int iTitleLen = reMsg.GetShort();
						ss.titles = new Title[iTitleLen];
						for(int i=0;i<iTitleLen;i++)
						{
							ss.titles[i] = new Title();
							ss.titles[i].titleType = (TitleType)reMsg.GetByte();
							ss.titles[i].strIcon = reMsg.GetString();
						}
						int iFasionLen = reMsg.GetShort();
						ss.fashion = new Fashion[iFasionLen];
						for (int i = 0; i < iFasionLen; i++)
						{
							ss.fashion[i] = new Fashion();
							ss.fashion[i].type = (ExtraVisual)reMsg.GetShort();
							ss.fashion[i].strModel = reMsg.GetString();
						}
						int weaponID = reMsg.GetInt();
						short weaponlevel = reMsg.GetShort();
						Control.actorManager.SetActorBornSyncState(ss);
						WeaponForgeManager.SetWeaponToActor(ss.id, weaponID, weaponlevel);
						break;
					default:
						break;
				}
			}
		}	

		/// <summary>
		/// The request is message 2222. The reply loads skill visuals, then other players, monsters
		/// and NPCs from the same Message, which they read in sequence, so this call order has to
		/// match the layout the server sends.
		/// </summary>
		public void HandleEntitySync(bool isReq, long roleId, Message reMsg)
		{
			if (isReq)
			{
				Message message = new Message(2222);
				message.PutLong(SceneManager.sceneID);
				message.PutLong(roleId);
				message.Send();
				message = null;
			}
			else
			{
				short state = reMsg.GetShort();
				switch (state) 
				{
					case 0:
						reMsg.GetInt();
						long sceneID = reMsg.GetLong();
						//特效需要预先加载 这样就不卡了
						Control.skillManager.LoadSkillVisuals(reMsg);
                        Control.sceneManager.LoadOtherPlayers(reMsg, false);
						Control.sceneManager.LoadMonsters(reMsg, false);
						Control.sceneManager.LoadNpcs(reMsg, false);
						break;
					default:
						break;
				}
			}
		}
		#region new team
		/// <summary>
		/// The request is message 2224 with the scene id. A reply for another scene is ignored; ids
		/// not yet in allActorScript are requested through HandleEntitySync directly, without
		/// ReqRoleData's time limit.
		/// </summary>
		public void HandleGetEntityAround(bool isReq, Message reMsg)
		{
			if (isReq)
			{
				Message message = new Message(2224);
				message.PutLong(SceneManager.sceneID);
				message.Send();
				message = null;
			}
			else
			{
				short state = reMsg.GetShort();
				switch (state) 
				{
					case 0:
						reMsg.GetInt();
						long sceneID = reMsg.GetLong();
						if (sceneID != SceneManager.sceneID)
						{
							break;
						}
						short len = reMsg.GetShort();
						for (int i = 0; i < len; i++)
						{
							long roleID = reMsg.GetLong();
							if (!allActorScript.ContainsKey(roleID))
							{
								HandleEntitySync(true, roleID, null);
							}
						}
						break;
					default:
						break;
				}
			}
		}
		#endregion
		/// <summary>
		/// Gate teleport: the position is snapped to the terrain, the local player jumps there
		/// through a JumpToPlaceTimer, and other actors are moved at once. Unknown roles are
		/// ignored.
		/// </summary>
		public void HandleGateInternalProtal(Message reMsg)
		{
			long lRoleId = reMsg.GetLong();
			Vector3 position = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
			if (allActor.ContainsKey(lRoleId))
			{
				Utils.GetTerrainPos(ref position);
				if (lRoleId == PlayerManager.player.id)
				{
					JumpToPlaceTimer timer = new JumpToPlaceTimer(position, 2, true);
					Control.eventTimerManager.Add(timer);
				}
				else if (allActor[lRoleId] != null)
				{
					allActor[lRoleId].transform.position = position;
				}
			}
		}

		/// <summary>
		/// Queues every tower as an ACTOR_TOWER born entry after preloading its six visuals, then
		/// preloads the skill visuals listed after the towers.
		/// </summary>
		public void HandleInitTower(Message reMsg)
		{
			int numTower = reMsg.GetShort();
			for (int t = 0; t < numTower; t++)
			{
                BornSync s = new BornSync();
                s.bigType = ACTOR_TOWER;
				s.id = reMsg.GetLong();
				s.name = reMsg.GetString();
				s.bornCamp = s.camp = reMsg.GetByte();
                s.prefabName = reMsg.GetString();
                s.damageModel = reMsg.GetString();
                s.seriDamaModel = reMsg.GetString();
				s.position = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
				s.dir = new Vector3(reMsg.GetFloat(), reMsg.GetFloat(), reMsg.GetFloat());
				s.scale = Vector3.one * reMsg.GetFloat();
                s.blindVisual = reMsg.GetInt();
                s.hitVisual = reMsg.GetInt();
                s.damageVisual = reMsg.GetInt();
                s.warnVisual = reMsg.GetInt();
                s.succedVisual = reMsg.GetInt();
                s.iDeathVisual = reMsg.GetInt();
                s.healthPoint = reMsg.GetInt();
                s.maxHealthPoint = reMsg.GetInt();
                s.attack = reMsg.GetInt();
                s.attInterval = reMsg.GetFloat();
                s.hit = reMsg.GetInt();
                s.poFang = reMsg.GetInt();
                s.dodge = reMsg.GetInt();
                s.crit = reMsg.GetInt();
                s.defenseNeed = reMsg.GetInt();
                s.dodgeNeed = reMsg.GetInt();
                s.critNeed = reMsg.GetInt();
                Control.skillManager.LoadVisual(s.blindVisual);
                Control.skillManager.LoadVisual(s.hitVisual);
                Control.skillManager.LoadVisual(s.damageVisual);
                Control.skillManager.LoadVisual(s.warnVisual);
                Control.skillManager.LoadVisual(s.succedVisual);
                Control.skillManager.LoadVisual(s.iDeathVisual);
				SetActorBornSyncState(s);
			}

			int numSkill = reMsg.GetShort();
			for (int m = 0; m < numSkill; m++)
			{
                Control.skillManager.LoadSkillVisual(reMsg.GetInt());
			}
		}
		/// <summary>
		/// Shows a tower status prompt for 3 seconds, reusing the prompt if one is already open.
		/// </summary>
		public void HandleSyncTowerStatus(Message reMsg)
		{
			short state = reMsg.GetShort();
			if (state == 0)
			{
				int status = reMsg.GetShort();
                TowerPromptGUI gui = (TowerPromptGUI)Control.guiManager.FindGUI(GUIDef.GUI_TowerPromptGUI);
                if (gui == null)
                {
                    Control.guiManager.OpenGUI(new TowerPromptGUI(status, null, 3f));
                }
                else
                {
                    gui.Reset(status, null, 3f);
                }
			}
		}
		public void HandleTowerAward(Message reMsg)
		{
			short state = reMsg.GetShort();
			if (state == 0)
			{
                Control.guiManager.OpenGUI(TowerAwardGUI.Instance().InitAttribute(reMsg));
            }
		}

		/// <summary>
		/// The shown guild label is the guild name followed by the duty name for the byte that
		/// comes next.
		/// </summary>
		public void HandleGuildSync(Message reMsg)
		{
		    short state = reMsg.GetShort();
		    if (state == 0)
		    {
			    long role = reMsg.GetLong();
			    string strGu = reMsg.GetString();
			    strGu += GuildManager.DutyName(reMsg.GetByte());
                string strGuId = reMsg.GetString();
			    MilitaryState script = (MilitaryState)Control.actorManager.FindActorScript(role);
                if (script != null)
                {
                    script.ModifyGuidName(strGu, strGuId);
                }
		    }
		}

        /// <summary>
        /// The camp short is read only when the role is found.
        /// </summary>
        public void HandleSyncCamp(Message reMsg)
        {
            short state = reMsg.GetShort();
            if (state == 0)
            {
                long role = reMsg.GetLong();
                MilitaryState script = (MilitaryState)Control.actorManager.FindActorScript(role);
                if (script != null)
                {
                    script.Camp = reMsg.GetShort();
                }
            }
        }

        /// <summary>
        /// The local player's own revival is not queued.
        /// </summary>
        public void HandleRoleRevivalSync(Message msg)
        {
            short state = msg.GetShort();
            switch (state)
            {
                case 0:
                    msg.GetLong();//sceneID;
                    RevivalSync rs = new RevivalSync();
                    rs.lRoleId = msg.GetLong();
					rs.pos = new Vector2(msg.GetFloat(), msg.GetFloat());
                    if (rs.lRoleId != PlayerManager.player.id)
                    {
                        SetRevivalSync(rs);
                    }
                    break;
                default:
                    break;
            }
        }

		/// <summary>
		/// Forwards the action to the role's script if the role is spawned.
		/// </summary>
		public void HandleFubenEffectPlay(Message msg)
		{
			short state = msg.GetShort();
			switch (state)
			{
				case 0:
					ProvokeSync ps = new ProvokeSync();
					ps.lRoleId = msg.GetLong();
					ps.iActionID = msg.GetInt();
					if (allActorScript.ContainsKey(ps.lRoleId))
					{
						allActorScript[ps.lRoleId].MessageControl(ps);
					}
					break;
				default:
					break;
			}
		}

		public void HandleFubenChat(Message msg)
		{
			short state = msg.GetShort();
			if (state == 0)
			{
				ChatSync chat = new ChatSync();
				chat.lRoleId = msg.GetLong();
				chat.chatType = msg.GetShort();
				chat.iChatId = msg.GetInt();
				chat.strMsg = msg.GetString();
				if (allActorScript.ContainsKey(chat.lRoleId))
				{
					allActorScript[chat.lRoleId].MessageControl(chat);
				}
			}
		}

		/// <summary>
		/// Fireworks. On success the visual, with its sound and camera shake, plays on the local
		/// player, or on the actor with roleID when effectType is 2 (FindActor returns null for an
		/// unknown id). When the local player used it, all GUIs close. Any other state shows a tip;
		/// -1 to -4 each have their own text.
		/// </summary>
		public void HandleUseLihua(Message reMsg)
		{
			short wValue = reMsg.GetShort();
			string s = string.Empty;
			switch (wValue)
			{
				case 0:
					int roleID = reMsg.GetInt();
					string name = reMsg.GetString();
					int lihuaType = reMsg.GetInt();
					int effectType = reMsg.GetByte();
					Visual visual = new Visual();
					visual.strModel = reMsg.GetString();
					visual.pos = reMsg.GetByte();
					visual.fDuration = reMsg.GetFloat();
					visual.sound = new Sound();
					visual.sound.strName = reMsg.GetString();
					visual.sound.fDelay = reMsg.GetFloat();
					visual.sound.fDuration = reMsg.GetFloat();
					visual.shack = new Shack();
					visual.shack.fDelay =reMsg.GetFloat();
					visual.shack.fAmplitude = reMsg.GetFloat();
					// The shake count arrives as a float and is truncated, so 2.9 becomes 2.
					visual.shack.iTimes = (int)reMsg.GetFloat();
					visual.shack.fDuration = reMsg.GetFloat();
					GameObject parent = PlayerManager.playerGameObject;
					if (effectType == 2)
					{
						parent = Control.actorManager.FindActor(roleID);
					}
					visual.parent = parent;
					Control.skillManager.AddVisualEffect(visual);
					if (roleID == PlayerManager.player.id) 
					{
						Control.guiManager.CloseAllGUI();
					}
					break;
				case -1:
					s = "失败";
					break;
				case -2:
					s = "服务器错误";
					break;
				case -3:
					s = "物品不存在";
					break;
				case -4:
					s = "背包已满";
					break;
				default:
					s = "服务器错误";
					break;
			}
			if (s != string.Empty)
			{
				Control.guiManager.OpenGUI(new TipsInfoGUI(1,2,s,false));
			}
		}

        /// <summary>
        /// The request is message 2220 with fuben and role. On success the role's MilitaryState
        /// reads its basic attributes from the rest of the message. -10 destroys the role and -11
        /// queues its death; both carry the scene and role ids.
        /// </summary>
        public void HandleBasicAttrSync(bool isReq, long fuben, long role, Message reMsg)
        {
            if (isReq)
			{
				Message message = new Message(2220);
				message.PutLong(fuben);
				message.PutLong(role);
				message.Send();
				message = null;
			}
			else
			{
                short state = reMsg.GetShort();
                switch (state)
                {
                    case 0:
                        reMsg.GetLong();//sceneID
                        long lRole = reMsg.GetLong();
                        if (!allActorScript.ContainsKey(lRole))
                        {
                            break;
                        }
                        MilitaryState script = (MilitaryState)allActorScript[lRole];
                        if (script != null)
                        {
                            script.ModifyBasicAttr(reMsg);
                        }
                        break;
                    case -11://有问题，找后台
                    case -10://死人了，找后台
                        reMsg.GetLong();//sceneID
                        long id = reMsg.GetLong();
                        if (state == -10)
                        {
                            SetDestroySyncState(id);
                        }
                        else 
                        {
                            DeathSync ds = new DeathSync();
                            ds.lRoleId = id;
                            SetDeathSync(ds);
                        }
                        
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Same protocol as HandleBasicAttrSync, with message 2221 and real attributes.
        /// </summary>
        public void HandleRealAttrSync(bool isReq, long fuben, long role, Message reMsg)
        {
            if (isReq)
			{
                Message message = new Message(2221);
				message.PutLong(fuben);
                message.PutLong(role);
				message.Send();
				message = null;
			}
			else
			{
                short state = reMsg.GetShort();
                switch (state)
                {
                    case 0:
                        reMsg.GetLong();//sceneID;
                        long lRole = reMsg.GetLong();
                        if (!allActorScript.ContainsKey(lRole))
                        {
                            break;
                        }
                        MilitaryState script = (MilitaryState)allActorScript[lRole];
                        if (script != null)
                        {
                            script.ModifyRealAttr(reMsg);
                        }
                        break;
                    case -11://有问题，找后台
                    case -10://死人了，找后台
                        reMsg.GetLong();//sceneID
                        long id = reMsg.GetLong();
                        if (state == -10)
                        {
                            SetDestroySyncState(id);
                        }
                        else
                        {
                            DeathSync ds = new DeathSync();
                            ds.lRoleId = id;
                            SetDeathSync(ds);
                        }
                        break;
                    default:
                        break;
                }
			}
        }

        /// <summary>
        /// Forwards the monster status and its visual to the role's script if the role is spawned.
        /// </summary>
        public void HandleMonsterStatusSync(Message msg)
        {
            short state = msg.GetShort();
            switch (state)
            {
                case 0:
                    MonsterStatusSync mss = new MonsterStatusSync();
                    mss.lRoleId = msg.GetLong();
                    mss.status = msg.GetByte();
                    mss.visual = msg.GetInt();
                    if (allActorScript.ContainsKey(mss.lRoleId))
                    {
                        allActorScript[mss.lRoleId].MessageControl(mss);
                    }
                    break;
                default:
                    break;
            }
        }

		/// <summary>
		/// Moves for spawned actors go to their script. For an unknown actor while
		/// PlayerManager.isInScene is false, a target farther than Config.ROLE_DES_DISTANCE_WILD on
		/// the ground plane is ignored, and otherwise its data is requested. If that limit were 30
		/// with the player at the origin, endPos (20, 25) gives 1025 &gt; 900 and is ignored.
		/// </summary>
		private void HandleActorSync(MoveSync ms)
		{
			if (!allActorScript.ContainsKey(ms.actorId))
			{
				if (PlayerManager.playerPos != null && !PlayerManager.isInScene)
				{
					Vector3 diff = PlayerManager.playerPos.position - new Vector3(ms.endPos.x, 0, ms.endPos.y);
					diff.y = 0;
					if (diff.sqrMagnitude > (Config.ROLE_DES_DISTANCE_WILD * Config.ROLE_DES_DISTANCE_WILD))
					{
						return;
					}
				}

				ReqRoleData(ms.actorId);
			}
			else
			{
				IMonoBehaviour script = allActorScript[ms.actorId];
				script.MessageControl(ms);
			}
		}

		/// <summary>
		/// Clears the time entry, so the next ReqRoleData for this id is sent at once.
		/// </summary>
		public void RemoveReqRole(long actorID)
		{
			if (reqRole.ContainsKey(actorID))
			{
				reqRole.Remove(actorID);
			}
		}

		/// <summary>
		/// Sends at most one request per actor in any 5 seconds of real time: a first call at 10.0
		/// s sends, one at 12.0 s is skipped, and one at 15.5 s sends and restarts the window. In a
		/// scene HandleReqSceneRoleData is used, with the id narrowed to int; elsewhere
		/// HandleEntitySync is used.
		/// </summary>
		private void ReqRoleData(long actorId)
		{
			if (reqRole.ContainsKey(actorId))
			{
				if (Time.realtimeSinceStartup - reqRole[actorId] > 5)
				{
					reqRole[actorId] = Time.realtimeSinceStartup;
				}
				else return;
			}
			else
			{
				reqRole.Add(actorId, Time.realtimeSinceStartup);
			}
			if (PlayerManager.isInScene)
			{
				HandleReqSceneRoleData(true, (int)actorId, null);
			}
			else
			{
				HandleEntitySync(true, actorId, null);
			}
		}

		/// <summary>
		/// After a successful scene entry, marks the scene ready, then runs either the in-scene
		/// refreshes (task icons, sign-in, guide, stamina) or the entry counters for the other
		/// scene types. Pet, arena and stamina data are requested when still pending.
		/// </summary>
		public void HandleEnterSceneBack(Message msg)
		{
			int wValue = msg.GetInt();
			if (wValue == 0)
			{
				SceneManager.isReady = true;
				if (PlayerManager.isInScene)
				{
					Control.fightGUI.ChooseTaskTexture();
					Control.npcManager.UpdateTaskHeadStatus();
					Control.signInManager.UpdateAllTaskListSignInBtnStatus();
					if (Control.guiManager.isNeedCheckGuide2)
					{
						Control.guiManager.isNeedCheckGuide2=false;
						Control.taskManager.CheckGuideTask2();
					}
					//野外体力回复需要请求。
					Control.playerManager.HandleRefreshTili(true, null);
				}
				else
				{
					FubenMapGUI.ReduceEnterTime(SceneManager.serverSceneID);
					ChooseTowerGUI.ModifyEnterTime(SceneManager.serverSceneID);
					ChooseTrialsGUI.ModifyEnterTime(SceneManager.serverSceneID);
					ChooseLimitTowerGUI.ModifyEnterTime(SceneManager.serverSceneID);
					Control.sevenStarManager.ModifySurplusTime(SceneManager.serverSceneID);
				}
				if (Control.sceneManager.bigType == 9 && !PetManager.isHadGetInfo)
				{
					PlayerManager.petManager.HandleGetAllPet(true, null);
				}
				if (ArenacontestManager.isNeedToOpenGUI)
				{
					Control.arenacontestManager.HandleGetArenacontestInfo(true, null);
					ArenacontestManager.isNeedToOpenGUI = false;
				}
				
				if (!FubenMapGUI.isRefreshTili)
				{
					Control.playerManager.HandleRefreshTili(true, null);
					FubenMapGUI.isRefreshTili = true;
				}
			}
		}
		
		/// <summary>
		/// Lets other code run the end-of-loading steps again once the first roles are in.
		/// </summary>
		public void CheckIfFinishFirstBorn()
		{
			if (isFirstRolesLoaded)
			{
				HandleFinishFirstBorn();
			}
		}
		
		/// <summary>
		/// End of loading. If homeland facilities are not loaded while
		/// HomelandManager.isWaitForLoadingScene is set, it only clears that flag and returns;
		/// CheckIfFinishFirstBorn can run it again later. Otherwise it releases the last monster
		/// asset, enters the game loop, fades in and sends message 2005 with the player and scene
		/// ids, then does the setup for the scene type.
		/// </summary>
		private void HandleFinishFirstBorn()
		{
			if (!Control.homelandManager.hadLoadAllFacility&&HomelandManager.isWaitForLoadingScene)//创建角色时监测家园设置
			{
				HomelandManager.isWaitForLoadingScene = false;
				return;
			}
			Control.downloader.DelLastMonsterAsset();
			Control.gameStatus = Control.STATUS_GAMELOOP;
			Control.sceneManager.FadeInOut(true);
			Message message = new Message(2005);
			message.PutInt((int)PlayerManager.player.id);
			message.PutLong(SceneManager.sceneID);
			message.Send();
			message = null;
			if (PlayerManager.isInScene)
			{
				PvpPromptGUI.Free();
				Control.arenacontestManager.FreeData();
				if (Control.sceneManager.isNeedEnterFubenPos)
				{
					PlayerManager.playerState.SyncCurrPos();
					Control.sceneManager.isNeedEnterFubenPos = false;
				}
			}
			else if (Control.sceneManager.SceneLimit(SceneManager.EnumSceneLimitType.Athletics))
			{
				// Athletics scenes start in the Readying state with player input off until
				// PvpBegin.
				PvpPromptGUI.Init();
				PvpPromptGUI.SetState(EPvpState.Readying, 0);
				PvpPromptGUI.pvpType = (EPvpType)Control.sceneManager.bigType;
				PvpInput(false);
			}
			if (PlayerManager.isInScene)
			{
				Control.fightGUI.UpdateButtons();
				Control.fightGUI.CheckTipsGuild(0);
				Control.dailyLoginManager.ChcekVersionLog();
                Control.guideSceneManager.RevertPlayerRrealData();
                Control.tipsGuildManager.CheckRaiseZhanLiSystem(false);
                Control.tipsGuildManager.CheckUpdateOfficer();
			}
			else
			{
				Control.vipManager.ResetHpMpUseTime();
				Control.gameStoryManager.CheckPlayStory(SceneManager.serverSceneID, -1);
				Control.guideSceneManager.GuideStepStart(GuideSceneManager.EnumStep.NPCTalk);
				if (Control.sceneManager.bigType == 2 || Control.sceneManager.bigType == 14)
				{
					Control.taskManager.UpdateFubenTaskTrackList(SceneManager.serverSceneID);
				}
				Control.tipsGuildManager.CheckAutoFightGuide();
			}
			Control.guideManager.ProcessGuide();
			Control.sceneManager.OnLoadSceneOver();//场景加载完毕
			Control.fightGUI.isShowNetwork = !PlayerManager.isInScene;
		    Control.fps.IsShowNetwork = !PlayerManager.isInScene;
			
			FightGUI.ModuleOpenLimit mol;	//玩家模块开启等级
			// Lottery data is fetched while not yet initialised, once module 26 has an open level
			// (not -1) that the player has reached: with an open level of 20 and a player at level
			// 25 it is loaded.
			if(!Control.lotteryManager.IsInited && Control.fightGUI.mols.TryGetValue(26,out mol))//百宝箱数据
			{
				short lv = mol.open_level;
				if(lv != -1 && lv <= PlayerManager.player.iLevel)
					Control.lotteryManager.GetLotteriesData(true,null);
			}
			if(!GrabBagManager.IsInited)//红包数据
			{
				GrabBagManager.InitGrabBags(true,null);
			}
		}
		
		#endregion

		#region Utility
		
		/// <summary>
		/// Name colour from the level difference. Within 4 levels either way it is white. 5 or more
		/// above fades from red towards black by diff/255, so a diff of 51 moves 0.2 of the way; 5
		/// or more below fades from gray towards green by |diff|/255.
		/// </summary>
		public static Color GetMonsterNameColor(int level)
		{
			Color nameColor = new Color(0, 0, 0, 1.0f);
			float distance = level - PlayerManager.player.iLevel;
			if ( distance > -5 && distance < 5 )
			{
				nameColor = Color.white;
			}
			else if ( distance >= 5 )
			{
				nameColor = Color.Lerp(Color.red, Color.black, distance / 255);
			}
			else
			{
				nameColor = Color.Lerp(Color.gray, Color.green, Mathf.Abs(distance) / 255);
			}
			return nameColor;
		}

        /// <summary>
        /// Colour by small type: 2 gets pink-violet, 3 and above yellow, and everything else gray
        /// at 0.59.
        /// </summary>
        public static Color GetMonsterNameColor(Military military)
        {
            Color nameColor = new Color(0.59f, 0.59f, 0.59f);
            if (military.iSmallType == 2)
            {
                nameColor = new Color(0.99f, 0.27f, 1);
            }
            else if (military.iSmallType >= 3)
            {
                nameColor = new Color(0.99f, 0.99f, 0);
            }
            return nameColor;
        }

        

		/// <summary>
		/// Returns a spot around target for actor within range, using an AroundPos built on first
		/// use from the target's transform, looked up in allActor and then in
		/// MechanismManager.MechanismStates. An unknown target, or a null cached entry, returns
		/// currPos unchanged. Entries stay in the cache until ClearAroundPos.
		/// </summary>
		public Vector3 GetAroundPos(long actor, long target, float range, Vector3 currPos)
		{
			if (allAroundPos.ContainsKey(target))
			{
				AroundPos ap = allAroundPos[target];
				if (ap != null)
				{
					return ap.GetNearestPos(actor, currPos, range);
				}
			}
			else
			{
				if (allActor.ContainsKey(target) && allActor[target] != null)
				{
					allAroundPos.Add(target, new AroundPos(allActor[target].transform));
					return allAroundPos[target].GetNearestPos(actor, currPos, range);
				}
				else if (MechanismManager.MechanismStates.ContainsKey(target) && MechanismManager.MechanismStates[target] != null)
				{
					allAroundPos.Add(target, new AroundPos(MechanismManager.MechanismStates[target].transform));
					return allAroundPos[target].GetNearestPos(actor, currPos, range);
				}
			}
			return currPos;
		}

		/// <summary>
		/// Removes role from the hatred list of every MilitaryState.
		/// </summary>
		public void ClearHatre(long role)
		{
			if (allActorScript == null || allActorScript.Count < 1) return;
			foreach (IMonoBehaviour script in allActorScript.Values)
			{
				if (script is MilitaryState && script != null)
				{
					(script as MilitaryState).RemoveHatred(role);
				}
			}
		}

		public void ClearAroundPos()
		{
			if (allAroundPos != null)
			{
				allAroundPos.Clear();
			}
		}

        /// <summary>
        /// Turns player input off and resets every actor script for the coming round, passing
        /// isFirst and recover through.
        /// </summary>
        public void PvpReady(bool isFirst, bool recover = true)
        {
            if (allActorScript == null || allActorScript.Count < 1) return;
            PvpInput(false);
            foreach (IMonoBehaviour script in allActorScript.Values)
            {
                MilitaryState military = (MilitaryState)script;
                if (military != null)
                {
                    military.PvpReset(isFirst, recover);   
                }
            }
        }

        /// <summary>
        /// Turns input back on and starts the round on every MilitaryState.
        /// </summary>
        public void PvpBegin()
        {
            if (allActorScript == null || allActorScript.Count < 1) return;
            PvpInput(true);
            foreach (IMonoBehaviour script in allActorScript.Values)
            {
                if (script is MilitaryState)
                {
                    MilitaryState military = script as MilitaryState;
                    if (military != null)
                    {
                        military.PvpBegin();
                    }
                }
            }
        }
        /// <summary>
        /// Switches the move joystick (if it exists) and the attack controls together.
        /// </summary>
        public void PvpInput(bool enabled)
        {
            if (InputManager.moveJoystick != null)
            {
                InputManager.moveJoystick.SetActive(enabled);
            }
            Control.fightGUI.SetAttackActive(enabled);
        }

        /// <summary>
        /// First turns off spectator mode, then refreshes skill-effect display on every
        /// MilitaryState.
        /// </summary>
        public void ResetShowSkillEffect()
        {
            Control.fightGUI.SetCanIntoSpectatorMode(false, false);
            if (allActorScript == null || allActorScript.Count < 1) return;
            foreach (IMonoBehaviour script in allActorScript.Values)
            {
                if (script is MilitaryState)
                {
                    MilitaryState military = script as MilitaryState;
                    if (military != null)
                    {
                        military.SetShowSkillEffect();
                    }
                }
            }
        }
		#endregion

	}
