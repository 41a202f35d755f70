// Stand-in for Unity's UI components: they keep what the game's scripts set; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// Unlike Unity, which clamps value to the slider's range, this stub keeps any value.
        /// </summary>
        public float value;
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;

        public class ButtonClickedEvent
        {
            private List<Action> listeners = new List<Action>();

            public void AddListener(Action listener) { listeners.Add(listener); }

            public void Invoke()
            {
                foreach (Action listener in listeners.ToArray()) listener();
            }
        }
    }
}
