/*
 * Wraps callbacks so they can be passed where a delegate of a different shape is expected, such as
 * an animation-complete handler or an Action taking string or object arguments. Each adapter keeps
 * the wrapped callback in a field. Its static Adapt creates a new adapter and returns a delegate
 * bound to that instance's Invoke, so the wrapped callback stays reachable for as long as the
 * returned delegate does. Invoke discards whichever arguments the wrapped callback has no
 * parameter for.
 */
using System.Collections;
using System;
using UnityEngine;

namespace CompilerGenerated
{
    [Serializable]
    internal sealed class AnimationCompleteAdapter
    {
        protected ParameterlessCallback wrappedCallback;
        public AnimationCompleteAdapter(ParameterlessCallback from) => wrappedCallback = from;
        /// <summary>
        /// The sprite and clip id are dropped, so the wrapped callback only learns that the call
        /// happened.
        /// </summary>
        public void Invoke(tk2dAnimatedSprite sprite, int clipId) => wrappedCallback.Invoke();
        /// <summary>
        /// Every call creates a separate adapter, so adapting the same callback twice gives two
        /// unequal delegates. Unsubscribing from an event therefore needs the exact delegate this
        /// method returned.
        /// </summary>
        public static tk2dAnimatedSprite.AnimationCompleteDelegate Adapt(ParameterlessCallback from) => new tk2dAnimatedSprite.AnimationCompleteDelegate(new AnimationCompleteAdapter(from).Invoke);
    }
    [Serializable]
    internal sealed class StringPairToObjectAdapter
    {
        protected ObjectCallback objectCallback;
        public StringPairToObjectAdapter(ObjectCallback from) => objectCallback = from;
        /// <summary>
        /// Only the key is forwarded, so a call with ("a", "b") reaches the wrapped callback as
        /// just "a".
        /// </summary>
        public void Invoke(string key, string value) => objectCallback.Invoke(key);
        public static Action<string, string> Adapt(ObjectCallback from) => new Action<string, string>(new StringPairToObjectAdapter(from).Invoke);
    }
    [Serializable]
    internal sealed class ParameterlessPairAdapter
    {
        protected ParameterlessCallback parameterlessCallback;
        public ParameterlessPairAdapter(ParameterlessCallback from) => parameterlessCallback = from;
        public void Invoke(string key, string value) => parameterlessCallback.Invoke();
        public static Action<string, string> Adapt(ParameterlessCallback from) => new Action<string, string>(new ParameterlessPairAdapter(from).Invoke);
    }
    [Serializable]
    internal sealed class ParameterlessStringAdapter
    {
        protected ParameterlessCallback parameterlessCallback;
        public ParameterlessStringAdapter(ParameterlessCallback from) => parameterlessCallback = from;
        public void Invoke(string name) => parameterlessCallback.Invoke();
        public static Action<string> Adapt(ParameterlessCallback from) => new Action<string>(new ParameterlessStringAdapter(from).Invoke);
    }
    [Serializable]
    internal sealed class HashtableArgumentAdapter
    {
        protected HashtableCallback hashtableCallback;
        public HashtableArgumentAdapter(HashtableCallback from) => hashtableCallback = from;
        /// <summary>
        /// The error string is passed through untouched; only the result may need converting.
        /// </summary>
        public void Invoke(string error, object result)
        {
            object table = result;
            // A result that is already a Hashtable is used as is. Anything else goes through the
            // Boo runtime's coercion first, because the cast on the next line needs a Hashtable.
            if (!(result is Hashtable)) table = Boo.Lang.Runtime.RuntimeServices.Coerce(table, typeof(Hashtable));
            hashtableCallback.Invoke(error, (Hashtable)table);
        }
        public static Action<string, object> Adapt(HashtableCallback from) => new Action<string, object>(new HashtableArgumentAdapter(from).Invoke);
    }
    [Serializable]
    internal sealed class ParameterlessObjectAdapter
    {
        protected ParameterlessCallback parameterlessCallback;
        public ParameterlessObjectAdapter(ParameterlessCallback from) => parameterlessCallback = from;
        /// <summary>
        /// Both arguments are discarded, and the wrapped callback runs without seeing either of
        /// them.
        /// </summary>
        public void Invoke(string arg1, object arg2) => parameterlessCallback.Invoke();
        public static Action<string, object> Adapt(ParameterlessCallback from) => new Action<string, object>(new ParameterlessObjectAdapter(from).Invoke);
    }
}
