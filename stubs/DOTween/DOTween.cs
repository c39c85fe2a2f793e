// Stand-in for DG.Tweening.DOTween and its enums (DOTween): creates sequences and generic tweens that set their end value when done.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        OutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InCubic,
        OutCubic,
        InQuint,
        OutQuint,
        InBack,
        OutBack,
        OutBounce
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        LocalAxisAdd
    }

    public enum UpdateType
    {
        Normal
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            // Unlike DOTween, which reads the getter to take the start value, the getter is never
            // called here.
            return new Tweener(duration, delegate { setter(endValue); });
        }

        public static Tweener ToAlpha(Func<Color> getter, Action<Color> setter, float endValue, float duration)
        {
            return new Tweener(duration, delegate
            {
                Color color = getter();
                color.a = endValue;
                setter(color);
            });
        }
    }
}
