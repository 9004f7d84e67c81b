/*
 * Evaluates a tree of BTNode objects once per Run, against one MilitaryState and type kept in
 * fields so every callback in the pass sees the same target. The two ProcessChild overloads
 * recurse through composite nodes, while Action and Decorate nodes go to the IBTCallFunction,
 * whose boolean result drives selecting, sequencing and parallel counting. Free walks the tree and
 * clears the child lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class BehaviorTree {
	private IBTCallFunction btc;
	private BTNode root;
	private MilitaryState obj;
	private int type;

	public BehaviorTree(IBTCallFunction btc) {
		this.btc = btc;
	}

	/// <summary>
	/// The given node is retyped to Root, which runs only its first child.
	/// </summary>
	public void SetRoot(BTNode node) {
		root = node;
		root.type = EBehaviorNodeType.Root;
	}

	public void Run(MilitaryState obj, int type) {
		if (root == null) {
			return;
		}

		this.obj = obj;
		this.type = type;

		ProcessChild(root);
	}

	private bool ProcessChild(BTNode node, List<BTNode> nodes) {
		bool result = false;

		if (node.type == EBehaviorNodeType.Root) {
			return ProcessChild(nodes[0]);
		}
		else if (node.type == EBehaviorNodeType.Select) {
			foreach (BTNode child in nodes) {
				result = ProcessChild(child);

				if (result) {
					break;
				}
			}
			return result;
		}
		else if (node.type == EBehaviorNodeType.SelectRandom) {
			// Shuffles the node's own child list in place, so the new order persists into later
			// runs.
			InterruptNode(nodes);

			foreach (BTNode child in nodes) {
				result = ProcessChild(child);

				if (result) {
					break;
				}
			}

			return result;
		}
		else if (node.type == EBehaviorNodeType.SelectWeight) {
			int total = 0;
			foreach (BTNode child in nodes) {
				total += child.weight;
			}
			// With weights 2, 3 and 5 the total is 10. A roll of 4 passes the first child (4 ≥ 2,
			// leaving 2) and runs the second (2 < 3). If all weights are 0, no child runs and the
			// result is false.
			int index = Random.Range(0, total);
			foreach (BTNode child in nodes) {
				if (index < child.weight) {
					return ProcessChild(child);
				}
				index -= child.weight;
			}
		}
		else if (node.type == EBehaviorNodeType.Sequence) {
			foreach (BTNode child in nodes) {
				result = ProcessChild(child);

				if (result == false) {
					break;
				}
			}
			return result;
		}
		else if (node.type == EBehaviorNodeType.SequenceRandom) {
			InterruptNode(nodes);

			foreach (BTNode child in nodes) {
				result = ProcessChild(child);

				if (result == false) {
					break;
				}
			}
			return result;
		}
		else if (node.type == EBehaviorNodeType.Parallel) {
			foreach (BTNode child in nodes) {
				if (ProcessChild(child)) {
					result = true;
				}
			}
			return result;
		}
		else if (node.type == EBehaviorNodeType.ParallelAllTrue) {
			bool[] results = new bool[nodes.Count];
			for (int i = 0; i < nodes.Count; i++) {
				results[i] = ProcessChild(nodes[i]);
			}
			for (int i = 0; i < results.Length; i++) {
				if (results[i] == false) {
					return false;
				}
			}
			return true;
		}
		else if (node.type == EBehaviorNodeType.ParallelWeight) {
			bool[] results = new bool[nodes.Count];
			for (int i = 0; i < nodes.Count; i++) {
				results[i] = ProcessChild(nodes[i]);
			}
			int count = 0;
			for (int i = 0; i < results.Length; i++) {
				if (results[i]) {
					count++;
				}
			}
			// Here weight is the number of successes required; every child runs before the count
			// is checked.
			if (count >= node.weight) {
				return true;
			}
			return false;
		}
		else if (node.type == EBehaviorNodeType.Decorate) {
			// The callback gates the only child; when it fails, the child is skipped and the
			// result is false.
			if (btc.CallFunction(obj, type, node)) {
				return ProcessChild(nodes[0]);
			}				
		}

		return result;
	}

	private bool ProcessChild(BTNode node) {
		if (node.type == EBehaviorNodeType.Action) {
			return btc.CallFunction(obj, type, node);
		}

		return ProcessChild(node, node.nodes);
	}

	private void InterruptNode(List<BTNode> nodes) {
		if (nodes.Count < 2) {
			return;
		}

		BTNode tmp = null;
		// Five random pair swaps; a pair can repeat an index and then change nothing.
		for (int i = 0; i < 5; i++) {
			int index1 = Random.Range(0, nodes.Count);
			int index2 = Random.Range(0, nodes.Count);
			tmp = nodes[index1];
			nodes[index1] = nodes[index2];
			nodes[index2] = tmp;
		}
	}

	public void Free() {
		for (BTNode node = root; node != null; node = Free(node)) {
		}
	}

	/// <summary>
	/// Clears child lists depth first and returns the parent, so the Free loop climbs the parent
	/// chain until it reaches a null parent.
	/// </summary>
	private BTNode Free(BTNode node) {
		if (node != null) {

			if (node.nodes == null) {
				BTNode ret = node.parent;
				node = null;
				return ret;
			}

			foreach (BTNode child in node.nodes) {
				Free(child);
			}

			node.nodes.Clear();
			node.nodes = null;

			BTNode retNode = node.parent;
			node = null;
			return retNode;
		}

		return null;
	}
}
