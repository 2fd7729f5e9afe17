/*
 * Applies a night-vision image effect to the attached camera. Each frame is blitted through a
 * material built from the assigned shader, or from one looked up by name. The mask texture, line
 * tiling, saturation and brightness are set once in Start.
 */
using UnityEngine;
[
ExecuteInEditMode]
[
RequireComponent(typeof(Camera))]
[
AddComponentMenu("Image Effects/NightVison_PostProcess")]
public class NightVisionPostProcessScript : MonoBehaviour {

public Shader shader;
public Texture tex;

private Material mat;
public float linneTile = 16.0f;
public float Saturation = 0.1f;
public float Brightness = 1.0f;


public Material CheckShaderAndCreateMaterial (Shader s, Material m2Create) {
if (!s) { 
Debug.Log("Missing shader in " + this.ToString ());
enabled = false;
return null;
}

// The existing material is reused only when it already wraps this same supported shader. Otherwise
// a new one is made and flagged DontSave, so it is not written into the scene.
if ((s.isSupported && (bool) m2Create && (m2Create.shader == s))) {
return m2Create;	
}

if (!s.isSupported) {
UnityEngine.Debug.LogError("The shader " + s.ToString() + " on effect "+this.ToString()+" is not supported on this platform!");
return null;
}
else {
m2Create = new Material (s);
m2Create.hideFlags = HideFlags.DontSave;		
if (m2Create) 
return m2Create;
else return null;
}
}
	
void Start (){

if (shader == null)
shader = Shader.Find("Zenmerex/PostProcess/NightVision");
mat = CheckShaderAndCreateMaterial(shader, mat);
if (mat == null) {
enabled = false;
return;
}
if (tex == null)
Debug.LogWarning("Caution no texture assigned in post process night vision");
        
// Parameters are set only here, so changing the public fields later does not affect the material.
mat.SetTexture("_MaskTex", tex);
mat.SetFloat("_LineTiling", linneTile);
mat.SetFloat("_saturation", Saturation);
mat.SetFloat("_Brightness", Brightness);
}

public void OnRenderImage (RenderTexture source, RenderTexture destination) {
Graphics.Blit (source, destination, mat);				
}
}
