// Stand-in for the OPTPiX SpriteStudio 5 player (Script_SpriteStudio_Root, Library_SpriteStudio.Utility.Parts): animations finish at once, nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class Script_SpriteStudio_Root : MonoBehaviour
{
    public enum PlayStyle
    {
        NO_CHANGE = -1,
        NORMAL = 0,
        PINGPONG = 1,
    }

    private readonly List<string> m_AnimationNames = new List<string>();

    /// <summary>The index of the named animation; names are numbered in the order they are first asked for.</summary>
    public int IndexGetAnimation(string name)
    {
        var index = m_AnimationNames.IndexOf(name);
        if (index >= 0) return index;
        m_AnimationNames.Add(name);
        return m_AnimationNames.Count - 1;
    }

    /// <summary>Plays (and at once finishes) the animation; true when the index is known.</summary>
    public bool AnimationPlay(int indexAnimation = -1, int timesPlay = -1, int frameInitial = -1, float rateSpeed = 0f,
        PlayStyle kindStylePlay = PlayStyle.NO_CHANGE, string labelStart = "", int frameOffsetStart = int.MinValue,
        string labelEnd = "", int frameOffsetEnd = int.MaxValue)
    {
        return indexAnimation >= -1 && indexAnimation < m_AnimationNames.Count;
    }
}

namespace Library_SpriteStudio
{
    public static class Utility
    {
        public static class Parts
        {
            /// <summary>
            /// The SpriteStudio root under (or on) the object. Placeholder assets have none, so a blank child
            /// "Root" carrying one is added when it is missing.
            /// </summary>
            public static Script_SpriteStudio_Root RootGetChild(GameObject gameObjectParent)
            {
                if (gameObjectParent == null) return null;
                var found = gameObjectParent.GetComponentInChildren<Script_SpriteStudio_Root>(true);
                if (found != null) return found;
                var child = new GameObject("Root");
                child.transform.SetParent(gameObjectParent.transform, false);
                return child.AddComponent<Script_SpriteStudio_Root>();
            }
        }
    }
}
