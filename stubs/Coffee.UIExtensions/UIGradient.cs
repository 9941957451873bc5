// Stand-in for Coffee's UIGradient: the gradient's colors and direction, as plain state.
using UnityEngine;

namespace Coffee.UIExtensions
{
    public class UIGradient : MonoBehaviour
    {
        public enum Direction
        {
            Horizontal,
            Vertical,
            Angle,
            Diagonal
        }

        public Direction direction;
        public Color color1 = Color.white;
        public Color color2 = Color.white;
    }
}
