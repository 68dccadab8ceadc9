using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace VelraVel.Common.Runtime.Gui
{
    /// <summary>
    /// A popup with accept, reject and background buttons; each closes it and calls its callback.
    /// </summary>
    public class Popup : MonoBehaviour
    {
        [SerializeField] private Button _acceptButton;
        [SerializeField] private Button _rejectButton;
        [SerializeField] private Button _backgroundButton;

        private UnityAction _onAccept;
        private UnityAction _onReject;
        private UnityAction _onBackground;

        /// <summary>
        /// Sets what the accept button calls.
        /// </summary>
        public Popup SetAcceptButtonCallback(UnityAction callback)
        {
            _onAccept = callback;
            return this;
        }

        /// <summary>
        /// Sets what the reject button calls.
        /// </summary>
        public Popup SetRejectButtonCallback(UnityAction callback)
        {
            _onReject = callback;
            return this;
        }

        /// <summary>
        /// Sets what a tap on the background calls.
        /// </summary>
        public Popup SetBackgroundButtonCallback(UnityAction callback)
        {
            _onBackground = callback;
            return this;
        }

        /// <summary>
        /// Wires the buttons and shows the popup.
        /// </summary>
        public void Show()
        {
            Listen(_acceptButton, _onAccept);
            Listen(_rejectButton, _onReject);
            Listen(_backgroundButton, _onBackground);
            gameObject.SetActive(true);
        }

        private void Listen(Button button, UnityAction callback)
        {
            if (button == null)
            {
                return;
            }

            button.onClick.AddListener(() =>
            {
                Destroy(gameObject);
                if (callback != null)
                {
                    callback();
                }
            });
        }
    }
}
