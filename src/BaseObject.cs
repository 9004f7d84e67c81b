/// <summary>
/// Base game object holding a numeric type, a state and a long id that stays -1 until SetID assigns
/// one. Its int GetType hides object.GetType, so calls through a BaseObject reference return the
/// type field.
/// </summary>
public class BaseObject {
	// 对象大类，与ActorManager.ACTOR_*的值一致
	public enum TYPE { PLAYER = 0, MONSTER = 1, NPC = 2, OTHER_PLAYER = 3, MECHANISM = 8, MOUNT = 13, NPCMONSTER = 15 }
	// 怪物小类
	public enum MONSTER { COMMON = 1, ELITE = 2, BOSS = 3 }
	// 阵营：PLAYER及以上为相反阵营
	public enum CAMP { NEUTRAL = 0, OPPOSITE = 2, PLAYERVG = 3, PLAYERXZ = 4, PLAYER = 5 }

	public int type;
	public int state;
	public long id = -1;

	public BaseObject() {
	}

	public void SetID(long id) {
		this.id = id;
	}

	public long GetID() {
		return id;
	}

	public void SetType(int type) {
		this.type = type;
	}

	public int GetType() {
		return type;
	}
}
