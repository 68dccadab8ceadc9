// Stand-in for the Unity engine's UI button (UnityEngine.UI): plain; nothing is drawn or tapped,
// the host "clicks" a button by invoking its onClick event.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// A button: onClick is raised when it is clicked.
    /// </summary>
    public class Button : MonoBehaviour
    {
        [SerializeField]
        private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        /// <summary>
        /// Raised on a click.
        /// </summary>
        public ButtonClickedEvent onClick
        {
            get { return _onClick; }
        }

        /// <summary>
        /// The click event.
        /// </summary>
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }
    }
}
