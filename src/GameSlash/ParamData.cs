/*
 * Pairs a string key with an int-to-int map; the parameterless constructor leaves both null, so
 * they must be set before use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameSlash
{
    /// <summary>
    /// 玩家参数存档数据
    /// </summary>
    public class ParamData
    {
        public ParamData() { }
        public ParamData(string key, Dictionary<int, int> val)
        {
            this.key = key;
            this.val = val;
        }
        [SerializeField]
        public string key { get; set; }
        [SerializeField]
        public Dictionary<int, int> val { get; set; }
    }
}
