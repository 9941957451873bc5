// Stand-in for Unity's EventSystems input types used by the game: BaseEventData, BaseInputModule and BaseInput.
namespace UnityEngine.EventSystems
{
    public class BaseInput : MonoBehaviour
    {
        public virtual Vector2 mousePosition => Input.mousePosition;
    }

    public class BaseInputModule : MonoBehaviour
    {
        BaseInput m_Input;

        /// <summary>The BaseInput on the same object, added when missing.</summary>
        public BaseInput input
        {
            get
            {
                if (m_Input == null)
                {
                    m_Input = GetComponent<BaseInput>();
                    if (m_Input == null)
                    {
                        m_Input = gameObject.AddComponent<BaseInput>();
                    }
                }
                return m_Input;
            }
        }
    }

    public class BaseEventData
    {
        public BaseEventData(BaseInputModule currentInputModule)
        {
            this.currentInputModule = currentInputModule;
        }

        public BaseInputModule currentInputModule { get; }
    }
}
