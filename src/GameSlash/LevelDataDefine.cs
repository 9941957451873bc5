/*
 * Read-only holders for one level's settings and the darts placed in it, with typed readers for
 * each dart's free-form string parameters.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameSlash
{
    public class LevelSharpData
    {
        public int Id { get; private set; }
        public int DartCount { get; private set; }
        public string Icon { get; private set; }
        public string LevelPath { get; private set; }
        public levelDartData[] Darts { get; private set; }

        /// <summary>
        /// The gearCount argument is stored as DartCount and is not checked against the length of
        /// darts.
        /// </summary>
        public LevelSharpData(int id,int gearCount,string icon,string levelPath,levelDartData[] darts)
        {
            Id = id;
            DartCount = gearCount;
            Icon = icon;
            LevelPath = levelPath;
            Darts = darts;
        }
    }

    public class levelDartData
    {
        public int Id { get; private set; }
        public int DartType { get; private set; }
        public string DartIcon { get; private set; }
        public float DartRadius { get; private set; }
        public float DartSpeed { get; private set; }
        public Vector2 DartPosition { get; private set; }

        public bool CanSlash { get; protected set; }
        public bool IgnoreObstacle { get; protected set; }
        public Dictionary<string, string> Params { get; protected set; }

        public levelDartData(int id,int type,string icon,float radius,float speed,Vector2 position,bool canSlash,bool ignoreObstacle, Dictionary<string,string> param)
        {
            Id = id;
            DartType = type;
            DartIcon = icon;
            DartRadius = radius;
            DartSpeed = speed;
            DartPosition = position;
            CanSlash = canSlash;
            IgnoreObstacle = ignoreObstacle;
            Params = param;
        }

        /// <summary>
        /// Each Get*Param looks the key up directly, so a missing key throws KeyNotFoundException.
        /// </summary>
        public string GetStringParam(string key)
        {
            return Params[key];
        }

        public int GetIntParam(string key)
        {
            // Parsing follows the current culture and throws FormatException on non-numeric text;
            // e.g. "12" gives 12.
            return int.Parse(Params[key]);
        }

        public float GetFloatParam(string key)
        {
            // The decimal separator follows the current culture, so "1.5" reads as 1.5 only where
            // that culture uses a dot.
            return float.Parse(Params[key]);
        }

        public double GetDoubleParam(string key)
        {
            return double.Parse(Params[key]);
        }

        public bool GetBoolParam(string key)
        {
            // bool.Parse accepts "true" or "false" in any letter case; text such as "1" or "yes"
            // throws FormatException.
            return bool.Parse(Params[key]);
        }
    }

}
