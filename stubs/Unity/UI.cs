// Stand-in for Unity's UI (UnityEngine.UI): text, buttons and images hold their state; there is no renderer.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action calls;
            public void AddListener(Action call) => calls += call;
            public void Invoke() => calls?.Invoke();
        }
    }

    public class RawImage : Component
    {
        public Texture texture;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}
