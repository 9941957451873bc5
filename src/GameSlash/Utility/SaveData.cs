using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LitJson;
using UnityEngine;

namespace GameSlash.Utility
{
    /// <summary>
    /// 本地存档。Values by key, each kept as JSON; every Save writes the whole store to a file under
    /// Application.persistentDataPath, so progress outlives the run.
    /// </summary>
    public class SaveData
    {
        private const string FileName = "SaveData.json";

        private static SaveData s_Instance;

        private readonly string m_FilePath;
        private readonly Dictionary<string, string> m_Values;

        /// <summary>The store of the current data folder; a new folder (a new player or test) gets a new store.</summary>
        public static SaveData instance
        {
            get
            {
                string filePath = Path.Combine(Application.persistentDataPath, FileName);
                if (s_Instance == null || s_Instance.m_FilePath != filePath)
                {
                    s_Instance = new SaveData(filePath);
                }

                return s_Instance;
            }
        }

        private SaveData(string filePath)
        {
            m_FilePath = filePath;
            m_Values = File.Exists(filePath)
                ? JsonMapper.ToObject<Dictionary<string, string>>(File.ReadAllText(filePath))
                : new Dictionary<string, string>();
        }

        public bool KeyExists(string key)
        {
            return m_Values.ContainsKey(key);
        }

        /// <summary>The saved value, or the type's default when the key was never saved.</summary>
        public T Load<T>(string key)
        {
            return Load(key, default(T));
        }

        public T Load<T>(string key, T defaultValue)
        {
            if (!m_Values.TryGetValue(key, out string json))
            {
                return defaultValue;
            }

            return (T)Read(typeof(T), json);
        }

        public void Save<T>(string key, T value)
        {
            // A one-element array, because a JSON text cannot be a bare number or string here.
            m_Values[key] = JsonMapper.ToJson(new T[] { value });
            Directory.CreateDirectory(Path.GetDirectoryName(m_FilePath));
            File.WriteAllText(m_FilePath, JsonMapper.ToJson(m_Values));
        }

        private static object Read(Type type, string json)
        {
            // JSON keys are names: a dictionary keyed by numbers is read by name, then its keys are converted.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>) && type.GetGenericArguments()[0] != typeof(string))
            {
                Type[] arguments = type.GetGenericArguments();
                IDictionary byName = (IDictionary)Read(typeof(Dictionary<,>).MakeGenericType(typeof(string), arguments[1]), json);
                IDictionary result = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in byName)
                {
                    result.Add(Convert.ChangeType(entry.Key, arguments[0], CultureInfo.InvariantCulture), entry.Value);
                }

                return result;
            }

            return ((Array)JsonMapper.ToObject(json, type.MakeArrayType())).GetValue(0);
        }
    }
}
