// Stand-in for Unity's UI and TextMeshPro components: the values that the game's scripts set and
// read. Nothing is drawn.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float minValue;
        public float maxValue = 1;
        float current;

        public float value
        {
            get => current;
            set => current = Math.Clamp(value, minValue, maxValue);
        }
    }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    public class RawImage : Behaviour
    {
        public Color color;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text;
        public float fontSize;
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_Dropdown : Behaviour
    {
        public int value;
    }
}
