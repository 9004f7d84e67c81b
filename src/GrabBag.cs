/*
 * Describes a purchasable bag type and its bundle options, each with a cost and a remaining
 * free-use timer.
 */
using System.Collections.Generic;
using UnityEngine;

public class GrabBag
{
    public int type;
    public string name;
    public byte quality;
    public List<Bundle> bundles = new List<Bundle>();

    public class Bundle
    {
        public byte count;
        public string desc;

        public byte cost_type;
        public int cost_value;
        public float discount;

        public int free_grab_remain;
        public int free_timer_remain;

        public float get_data_time;	// 数据获取时间
        /// <summary>
        /// Counts down from the value received at get_data_time and stops at 0. For example, 60
        /// received 15 seconds ago gives 45.
        /// </summary>
        public int free_timer {
            get {
                return Mathf.Max(0, free_timer_remain - (int)(Time.time - get_data_time));
            }
        }
    }
}
