/*
 * Loads behavior trees from XML files on demand and caches them by name. Before the first build it
 * reads an interface table that gives each script name a 1-based behaviorID and a declared
 * argument count. Parsing each XML element turns its script attribute into a behaviorID, numeric
 * and string argument arrays and a cooldown, then recurses into the child elements. Every tree
 * built here shares the one BTInterface held in bti.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class BehaviorTreeManager
{
    /// <summary>
    /// Keyed by the name passed to GetBT. Build stores each tree here, so a name is loaded from
    /// disk once until FreeBT clears the cache.
    /// </summary>
    Dictionary<string, BehaviorTree> allBehaviorTree = new Dictionary<string, BehaviorTree>();
    /// <summary>
    /// Maps a script name to its behaviorID, numbered from 1 in file order; BTInterface switches on
    /// these numbers.
    /// </summary>
    Dictionary<string, int> interfaceTable = new Dictionary<string, int>();
    /// <summary>
    /// Maps a script name to the count given after '|'. GetParam compares it with a node's argument
    /// count to decide whether the last number is a cooldown.
    /// </summary>
    Dictionary<string, int> paramTable = new Dictionary<string, int>();

    BTInterface bti = new BTInterface();

    bool isReadTable = false;
    public static float LIMIT_TIME = 0.5f;

    public BehaviorTreeManager()
    {
        
    }

    /// <summary>
    /// Each line has the form name|count. A repeated name is skipped without using up an ID, so the
    /// lines A|2, B|0, A|3 give A=1 and B=2. Exceptions on a line are swallowed and reading
    /// continues. A missing file throws from the StreamReader constructor before isReadTable is
    /// set, so the next Build tries again.
    /// </summary>
    public void ReadInterfaceTable()
    {
        string file = Resource.S_DIR + "bt/bt_interface.ini";
        StreamReader br = new StreamReader(file);
        if (br != null)
        {
            int index = 1;
            string line = null;
            while ((line = br.ReadLine()) != null)
            {
                try
                {
                    string[] parts = line.Split('|');
                    if (interfaceTable.ContainsKey(parts[0]))
                    {
                        continue;
                    }
                    interfaceTable.Add(parts[0], index++);
                    paramTable.Add(parts[0], int.Parse(parts[1]));
                }
                catch (Exception)
                {
                }
            }
            br.Close();
            br = null;
        }

        isReadTable = true;
    }
    
    private BehaviorTree Build(string name)
    {
        // The table has to be loaded before any XML is parsed, because ReadXmlNode looks script
        // names up in it.
        if (!isReadTable)
        {
            ReadInterfaceTable();
        }

        if ((name == null) || (name == string.Empty))
        {
            return null;
        }

        BehaviorTree tree = new BehaviorTree(this.bti);
        BTNode root = new BTNode();
        tree.SetRoot(root);

        string file = Resource.S_DIR + "/bt/" + name;
        XmlDocument doc = new XmlDocument();
        // With no resolver, the loader does not fetch external DTDs or entities that the file
        // refers to.
        doc.XmlResolver = null;
        doc.Load(file);
        // The document element must be named Node; its children become the root's children.
        XmlNodeList nodeList = doc.SelectSingleNode("Node").ChildNodes;
        ReadXmlNode(root, nodeList);

        this.allBehaviorTree[name] = tree;
        doc = null;

        return tree;
    }
    
    private void ReadXmlNode(BTNode parent, XmlNodeList nodeList)
    {
        if (nodeList == null)
        {
            return;
        }

        // Replaces the child list, so a leaf ends up with an empty list rather than null.
        parent.nodes = new List<BTNode>();

        foreach (XmlNode node in nodeList)
        {
            XmlElement element = (XmlElement)node;

            // id must be an integer. GetAttribute returns an empty string for a missing attribute,
            // and int.Parse rejects that.
            int id = int.Parse(element.GetAttribute("id"));
            EBehaviorNodeType type = GetType(element.GetAttribute("type"));
            int weight = 0;
            string w = element.GetAttribute("weight");
            if ((w != null) && (w != string.Empty))
            {
                weight = int.Parse(w);
            }
            int behaviorID = -1;
            int param = 0;
            // Only the text before the first '(' is looked up, so Patrol(3) maps to the Patrol
            // entry. An unknown or missing script leaves behaviorID at -1.
            string script = element.GetAttribute("script");
            if (script != null)
            {
                string[] temp = script.Split('(');
                if ((temp != null) && (interfaceTable.ContainsKey(temp[0])))
                {
                    behaviorID = interfaceTable[temp[0]];
                    param = paramTable[temp[0]];
                }
            }
            BTNode n = new BTNode();
            n.id = id;
            n.type = type;
            n.weight = weight;
            n.behaviorID = behaviorID;
            n.script = script;
            n.parent = parent;
            // Besides returning the cooldown, GetParam fills n.parmV and n.parmStr.
            n.cdTime = GetParam(n, script, param);

            parent.nodes.Add(n);
            ReadXmlNode(n, node.ChildNodes);
        }
    }

    public BehaviorTree GetBT(string name)
    {
        if ((name == null) || (name == string.Empty))
        {
            return null;
        }
        
        if (allBehaviorTree.ContainsKey(name)) 
        {
            return allBehaviorTree[name];
        }

        return Build(name);
    }

    public void FreeBT()
    {
        foreach (BehaviorTree bt in allBehaviorTree.Values)
        {
            bt.Free();
        }
        // Once the cache is cleared, later GetBT calls rebuild their trees from the files.
        allBehaviorTree.Clear();
    }

    /// <summary>
    /// Unrecognized or missing type strings fall back to Root; condition and action both map to
    /// Action.
    /// </summary>
    private EBehaviorNodeType GetType(string s)
    {
        EBehaviorNodeType type = EBehaviorNodeType.Root;

        if (s == null)
        {
            return type;
        }

        if (s.Equals("selector"))
        {
            type = EBehaviorNodeType.Select;
        }
        else if (s.Equals("randomselector"))
        {
            type = EBehaviorNodeType.SelectRandom;
        }
        else if (s.Equals("probableselector"))
        {
            type = EBehaviorNodeType.SelectWeight;
        }
        else if (s.Equals("sequence"))
        {
            type = EBehaviorNodeType.Sequence;
        }
        else if (s.Equals("randomsequence"))
        {
            type = EBehaviorNodeType.SequenceRandom;
        }
        else if (s.Equals("parallel"))
        {
            type = EBehaviorNodeType.Parallel;
        }
        else if (s.Equals("strictparallel"))
        {
            type = EBehaviorNodeType.ParallelAllTrue;
        }
        else if (s.Equals("hybirdparallel"))
        {
            type = EBehaviorNodeType.ParallelWeight;
        }
        else if (s.Equals("decorator"))
        {
            type = EBehaviorNodeType.Decorate;
        }
        else if ((s.Equals("condition")) || (s.Equals("action")))
        {
            type = EBehaviorNodeType.Action;
        }

        return type;
    }

    /// <summary>
    /// Parses the text between the first '(' and the first ')' and returns the cooldown. It returns
    /// 0 without creating the arrays when there are no parentheses, when '(' is the first
    /// character, or when the parentheses are empty, as in F(). Quoted pieces go to parmStr without
    /// their outer quotes, and other pieces are parsed as floats into parmV. For key=value pieces
    /// only the value is stored.
    /// </summary>
    private float GetParam(BTNode node, string script, int param)
    {
        if (script == null)
        {
            return 0;
        }

        bool isCd = false;

        int lp = script.IndexOf("(");
        int rp = script.IndexOf(")");
        if ((lp <= 0) || (rp <= 0) || ((rp - lp) < 2))
        {
            return 0;
        }

        string ps = script.Substring(lp + 1, rp - lp - 1);
        string[] pms = ps.Split(',');

        if (pms != null)
        {
            int i = 0;
            int t1 = 0;
            int t2 = 0;
            for (i = 0; i < pms.Length; i++)
            {
                if (pms[i].Contains("'"))
                {
                    t2 += 1;
                }
                else
                {
                    t1 += 1;
                }
            }
            node.parmV = new float[t1];
            node.parmStr = new string[t2];
            t1 = 0;
            t2 = 0;
            for (i = 0; i < pms.Length; i++)
            {
                if (pms[i].Contains("="))
                {
                    string[] t = pms[i].Split('=');
                    if (t[0].Contains("cd"))
                    {
                        isCd = true;
                    }
                    if (t[1].Contains("'"))
                    {
                        node.parmStr[t2++] = t[1].Substring(1, t[1].Length - 2);
                    }
                    else
                    {
                        node.parmV[t1++] = float.Parse(t[1]);
                    }

                }
                else if (pms[i].Contains("'"))
                {
                    node.parmStr[t2++] = pms[i].Substring(1, pms[i].Length - 2);
                }
                else
                {
                    node.parmV[t1++] = float.Parse(pms[i]);
                }
            }
        }

        pms = null;
        ps = null;

        // A key containing cd makes the last number the cooldown. Otherwise the last number counts
        // as the cooldown only when the total argument count equals the table count. Patrol(3,2)
        // with a count of 2 gives a cooldown of 2, and with a count of 3 it gives 0.
        if (isCd)
        {
            return node.parmV[node.parmV.Length - 1];
        }
        {
            if (param > 0)
            {
                int num = 0;
                if (node.parmV != null)
                {
                    num += node.parmV.Length;
                }
                if (node.parmStr != null)
                {
                    num += node.parmStr.Length;
                }
                if ((param == num) && (node.parmV != null) && (node.parmV.Length > 0))
                {
                    return node.parmV[node.parmV.Length - 1];
                }
            }
        }
        return 0;
    }

    public void Test()
    {
        BehaviorTree tree = GetBT("shouweiduizhang");
        float a = Time.realtimeSinceStartup;
        tree.Run(null, 0);
        float b = Time.realtimeSinceStartup;

        tree.Free();
    }
}
