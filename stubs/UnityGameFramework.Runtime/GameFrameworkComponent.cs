// Stand-in for UnityGameFramework's component base and its registry of the scene's framework components.
using System.Collections.Generic;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    public abstract class GameFrameworkComponent : MonoBehaviour
    {
        protected virtual void Awake()
        {
            GameFrameworkEntry.RegisterComponent(this);
        }
    }

    /// <summary>Finds the framework components that have woken up, e.g. for the game's GameEntry.</summary>
    public static class GameFrameworkEntry
    {
        private static readonly List<GameFrameworkComponent> s_Components = new List<GameFrameworkComponent>();

        public static T GetComponent<T>() where T : GameFrameworkComponent
        {
            foreach (GameFrameworkComponent component in s_Components)
            {
                if (component is T found && component != null)
                {
                    return found;
                }
            }

            return null;
        }

        internal static void RegisterComponent(GameFrameworkComponent component)
        {
            // Components of an earlier scene (destroyed, so equal to null) make way for the new ones.
            s_Components.RemoveAll(c => c == null);
            s_Components.Add(component);
        }
    }
}
