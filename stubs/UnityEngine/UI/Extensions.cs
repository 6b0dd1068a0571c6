// Stand-in for the Unity engine (UnityEngine.UI.Extensions, the community UI extensions): HorizontalScrollSnap and ExtensionsToggle (state and events).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : UIBehaviour
    {
        public int StartingScreen;
        [SerializeField] int m_CurrentPage;
        public int CurrentPage => m_CurrentPage;
        Transform Container => GetComponent<ScrollRect>()?.content ?? transform;

        public void RemoveAllChildren(out GameObject[] ChildrenRemoved)
        {
            ChildrenRemoved = Container.Cast<Transform>().Select(t => t.gameObject).ToArray();
            foreach (var g in ChildrenRemoved) g.transform.SetParent(null);
            m_CurrentPage = 0;
        }
        public void InitialiseChildObjectsFromScene() => m_CurrentPage = Mathf.Clamp(StartingScreen, 0, Math.Max(0, Container.childCount - 1));
        /// <summary>
        /// Empty in this stub; in the UI Extensions library this call lays the pages out again.
        /// </summary>
        public void UpdateLayout() { }
        public void GoToScreen(int screenIndex) { if (screenIndex >= 0 && screenIndex < Container.childCount) m_CurrentPage = screenIndex; }
    }

    public class ExtensionsToggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        public bool isOn { get => m_IsOn; set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
    }
}
