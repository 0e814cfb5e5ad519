/*
 * Paints this object's mesh with a two-colour vertical gradient chosen by the current level, 0.2
 * seconds after Start and, when changeItLive is set, again every half second. The level from
 * LevelManager is 1-based, so level 1 uses colorsList[0].
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gradiant2 : MonoBehaviour
{
    public bool changeItLive;
    private Color startColor = Color.red;
    private Color endColor = Color.blue;
    // Start is called before the first frame update
    void Start()
    {
      Invoke("setBG", 0.2f);
        if (changeItLive)
        {
            StartCoroutine(updateLiveColors());
       }
    }



    private void setBG()
    {
    

        GradiantColors _gradientColor = colorsList[LevelManager.instance.getCurrentLevelForMaterials() - 1];
        startColor = _gradientColor.bottomColor;
        endColor = _gradientColor.topColor;

        var mesh = transform.GetComponent<MeshFilter>().mesh;
        var colours = new Color[mesh.vertices.Length];
        // Vertices 0 and 2 get the bottom colour and 1 and 3 the top colour, so the mesh needs at
        // least four vertices and any further ones keep the default colour.
        colours[0] = startColor;
        colours[1] = endColor;
        colours[2] = startColor;
        colours[3] = endColor;
        mesh.colors = colours;
    }


    IEnumerator updateLiveColors()
    {
        // Runs until the object is deactivated or destroyed and reads the level again on each
        // pass.
        while (true){
                changeBackgroundColor();
     yield return new WaitForSeconds(0.5f);
        }

    }
    public void changeBackgroundColor()
    {
        
        GradiantColors _gradientColor = colorsList[LevelManager.instance.getCurrentLevelForMaterials() - 1];
        startColor = _gradientColor.bottomColor;
        endColor = _gradientColor.topColor;

        var mesh = transform.GetComponent<MeshFilter>().mesh;
        var colours = new Color[mesh.vertices.Length];
        colours[0] = startColor;
        colours[1] = endColor;
        colours[2] = startColor;
        colours[3] = endColor;
        mesh.colors = colours;




       
    }
    public List<GradiantColors> colorsList;

    [System.Serializable]
    public class GradiantColors
    {
        public Color topColor, bottomColor;
    }
}
