// Stand-in for the Unity engine (TMPro, TextMesh Pro): text component and dropdown (state and events).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        public virtual string text { get => m_text; set => m_text = value ?? ""; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : DropdownBase<TMP_Text>
    {
        protected override void ShowCaption(TMP_Text caption, string text) { caption.text = text; }
    }
}
