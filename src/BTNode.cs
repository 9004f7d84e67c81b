/*
 * Data node of a behavior tree, holding its type, parent, ordered children and action parameters.
 */
using System.Collections.Generic;

public class BTNode {
	public int id;
	public EBehaviorNodeType type;
	public BTNode parent;
	public List<BTNode> nodes;
	public int behaviorID;
	public string script;
	public int weight;
	public float cdTime;
	public float[] parmV;
	public string[] parmStr;

	public BTNode() {
	}
}
