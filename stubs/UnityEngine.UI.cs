// Stand-in for Unity's UI (UnityEngine.UI): the buttons, images and texts that the game's panels use,
// holding their state; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI;
public class Button : MonoBehaviour
{
    public bool interactable = true;
    public ButtonClickedEvent onClick = new ButtonClickedEvent();

    public class ButtonClickedEvent
    {
        private readonly List<Action> calls = new List<Action>();
        public void AddListener(Action call) => calls.Add(call);

        public void Invoke()
        {
            foreach (Action call in calls.ToList())
                call();
        }
    }
}

public class Image : MonoBehaviour
{
    public float fillAmount = 1;
}

public class Text : MonoBehaviour
{
    public string text = "";
}

public class Dropdown : MonoBehaviour { }
