/*
 * Picks the current slice material and bubble colour from the two lists by the level number saved
 * under LevelNumberForMaterials; the first Awake's script is kept as the instance, and a later
 * copy's object is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    public static LevelManager instance;
    public List<Material> sliceMaterials;
    public List<Color> bubbleColors;

    void Awake()
    {
        if (instance == null)
            instance = this;

        else if (instance != this)
            Destroy(this.gameObject);
    }

    public int getCurrentLevelForMaterials()
    {
        return PlayerPrefs.GetInt(PLAYERPREFKEYS.LevelNumberForMaterials.ToString(), 1);
    }

    public Material getSliceMaterial()
    {
        // Levels count from 1, the default when none is saved, so level 1 reads index 0; a saved
        // level past the list's length throws.
        return sliceMaterials[getCurrentLevelForMaterials() - 1];
    }

    public Color GetColorForBubbles()
    {
        return bubbleColors[getCurrentLevelForMaterials() - 1];
    }
}
