using System;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;

namespace Headless
{
    /// <summary>
    /// The phone's part in the app's life: a link the app is opened with, time passing, and the
    /// values and callbacks a signal is sent with.
    /// </summary>
    public partial class Host
    {
        /// <summary>
        /// A link opened on the phone: the player, away from the app, taps it, and the app comes
        /// back from the background opened with it.
        /// </summary>
        private static void OpenURL(string url)
        {
            if (!FrameLoop.paused)
            {
                FrameLoop.Pause(true);
            }
            Application.absoluteURL = url;
            FrameLoop.Pause(false);
        }

        /// <summary>
        /// Time passes: the clocks the code reads move on, and the next frames run what has come due.
        /// </summary>
        private static void Wait(int seconds)
        {
            if (seconds < 0)
            {
                throw new ArgumentException("time does not go back: " + seconds);
            }
            Alsanor.ThreadSafe.Time.passed += TimeSpan.FromSeconds(seconds);
            FrameLoop.Wait(seconds);
        }

        /// <summary>
        /// A value written as a word, as the signal's parameter takes it.
        /// </summary>
        private static object Value(string signal, Type type, string text)
        {
            try
            {
                return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException)
            {
                throw new ArgumentException(signal + " takes a " + type.Name + " that a word can't give: " + text);
            }
        }

        /// <summary>
        /// A callback of the given type that does nothing (and answers the default value).
        /// </summary>
        private static Delegate DoNothing(Type type)
        {
            var invoke = type.GetMethod("Invoke");
            var parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            return Expression.Lambda(type, Expression.Default(invoke.ReturnType), parameters).Compile();
        }
    }
}
