// Stand-in for UnityEngine.UI and UnityEngine.EventSystems: canvas groups, images, buttons and
// the pointer handlers. Nothing is drawn; Engine.Press and Engine.Point play the pointer's part.
using UnityEngine.Events;

namespace UnityEngine {
    public class CanvasGroup : Behaviour {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }
}

namespace UnityEngine.UI {
    public class Graphic : Behaviour {
        public Color color = Color.white;
    }

    public class Image : Graphic { }

    public class Button : Behaviour {
        public class ButtonClickedEvent : UnityEvent { }
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class VerticalLayoutGroup : Behaviour { }
    public class ContentSizeFitter : Behaviour { }
    public class ToggleGroup : Behaviour { }
}

namespace UnityEngine.EventSystems {
    public class PointerEventData { }

    public interface IPointerEnterHandler {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler {
        void OnPointerExit(PointerEventData eventData);
    }
}
