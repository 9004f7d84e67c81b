public class BaseObject {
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
