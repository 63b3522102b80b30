/*
 * Serializable list of level entries, each with an image, scene name, display text, default unlock
 * flag and bio-point unlock cost.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using Object = UnityEngine.Object;

public class AllLevelsHolder : MonoBehaviour
{
    public List<LevelMeta> levels;

    [Serializable]
    public class LevelMeta
    {
        public Sprite image;
        public string sceneName;
        public string name;
        public string description;
        public bool unlockedByDefault;
        public int bioPointsToUnlock;
    }
}
