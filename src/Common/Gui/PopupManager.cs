using UnityEngine;

namespace VelraVel.Common.Runtime.Gui
{
    /// <summary>
    /// Makes popups from prefabs in the Resources folder.
    /// </summary>
    public static class PopupManager
    {
        /// <summary>
        /// A hidden popup made from the prefab at resourcePath, placed under the owner's root.
        /// </summary>
        public static Popup GetPopupInstance(Component owner, string resourcePath)
        {
            var prefab = Resources.Load<GameObject>(resourcePath);
            var instance = Object.Instantiate(prefab, owner.transform.root);
            instance.SetActive(false);
            return instance.GetComponent<Popup>();
        }
    }
}
