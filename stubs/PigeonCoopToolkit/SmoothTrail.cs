// Stand-in for Pigeon Coop's trail renderers: whether the trail emits, as plain state.
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
    public abstract class TrailRenderer_Base : MonoBehaviour
    {
        public bool Emit = true;
    }

    public class SmoothTrail : TrailRenderer_Base
    {
    }
}
