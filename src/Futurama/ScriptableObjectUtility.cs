/*
 * CreateAsset takes a path and a ScriptableObject type, and its body does nothing.
 */
using UnityEngine;

namespace Alsanor.Futurama
{
    public static class ScriptableObjectUtility
    {
	    public static void CreateAsset <T> (string path) where T : ScriptableObject
	    {
	    }
    }
}
