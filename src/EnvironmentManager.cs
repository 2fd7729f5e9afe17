/*
 * Switches the scene's ambient lighting between menu and game presets and loads the menu mesh
 * scene additively once. LoadMenu starts the load only if it is neither done nor under way, and
 * applies the menu lighting right away without waiting for it.
 */
using UnityEngine;
using System.Collections;

//********************************************************
// EnvironmentManager
// Handles scene changes regarding the environment mesh and ambient lighting
//********************************************************

public class EnvironmentManager : MonoBehaviour 
{
    public static EnvironmentManager instance;

    /// <summary>
    /// menuLoaded becomes true after the additive load finishes; menuInLoad is true while it runs,
    /// so a LoadMenu call meanwhile starts no second load.
    /// </summary>
    bool menuLoaded = false;
    bool menuInLoad = false;

    [System.Serializable]
    public class AmbientSettings
    {
        public Color skyColor;
        public Color equatorColor;
        public Color groundColor;
        public float ambientIntensity;
    }

    public AmbientSettings menuSettings;
    public AmbientSettings gameSettings;
    

    public void Init()
    {
        instance = this;

        menuLoaded = false;
    }

    public void LoadGame()
    {
        LoadAmbientSettings(gameSettings);
    }


    public void LoadMenu()
    {
        if (!menuLoaded && !menuInLoad) StartCoroutine(LoadMenuMesh());

        LoadAmbientSettings(menuSettings);
    }

    void LoadAmbientSettings(AmbientSettings curSettings)
    {

        RenderSettings.ambientSkyColor = curSettings.skyColor;
        RenderSettings.ambientEquatorColor = curSettings.equatorColor;
        RenderSettings.ambientGroundColor = curSettings.groundColor;
        RenderSettings.ambientIntensity = curSettings.ambientIntensity;
    }

    IEnumerator LoadMenuMesh()
    {
        menuInLoad = true;

        // Additive, so the menu scene's objects join the current scene rather than replacing it.
        AsyncOperation async = Application.LoadLevelAdditiveAsync("Menu_Lightmapped");

        yield return async;

        menuLoaded = true;
        menuInLoad = false;
    }
}
