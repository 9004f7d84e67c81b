/// <summary>
/// Holds one reward entry: its name, a byte type and a count.
/// </summary>
public class RewardValue
{
	public string name;

	public byte type;

	public int count;
}
