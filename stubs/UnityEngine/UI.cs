// Stand-in for Unity's UI: Graphic with its canvas renderer's alpha, Text, Image, InputField and
// Button with its click event. Not Unity's code; nothing is drawn, the player's "show" lists them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class CanvasRenderer
    {
        readonly UI.Graphic graphic;
        internal CanvasRenderer(UI.Graphic graphic) => this.graphic = graphic;
        public void SetAlpha(float alpha) => graphic.alpha = alpha;
        public float GetAlpha() => graphic.alpha;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() => calls.ForEach(call => call());
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        internal float alpha = 1f, fadeTarget, fadeRate;
        internal bool fadeUnscaled;

        public CanvasRenderer canvasRenderer => new CanvasRenderer(this);

        // Moves the alpha to the target over the duration, frame by frame.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeTarget = alpha;
            fadeUnscaled = ignoreTimeScale;
            fadeRate = duration > 0 ? Math.Abs(alpha - this.alpha) / duration : float.PositiveInfinity;
            if (fadeRate == 0) fadeRate = float.PositiveInfinity;
        }

        internal void Fade(float dt)
        {
            if (dt <= 0) return;
            float step = fadeRate * dt;
            if (Math.Abs(fadeTarget - alpha) <= step) { alpha = fadeTarget; fadeRate = 0; }
            else alpha += Math.Sign(fadeTarget - alpha) * step;
        }
    }

    public sealed class Text : Graphic
    {
        public string text = "";
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite;
    }

    public sealed class InputField : Behaviour
    {
        public string text = "";
    }

    public sealed class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
