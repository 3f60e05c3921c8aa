/*
 * Captures the full screen into a texture after the camera renders, once per scheduled request,
 * and keeps at most captureLimit textures as a ring buffer. SheduleCapture only raises a flag, and
 * OnPostRender clears it and calls Capture. The new texture is either appended or written over the
 * slot at counter, and the texture it replaces is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class CaptureScreen : MonoBehaviour {
    private bool shouldCapture;
    private int counter;
    public List<Texture> capturedScreenList = new List<Texture>();	//The Image List
    private int captureLimit = 1;	
    void OnPostRender () {
        if (shouldCapture) {
            shouldCapture = false;
            Texture texture = Capture (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
            	// Once the list is full, the slot at counter is replaced and counter advances with
            	// wraparound. For example, with limit 3, list [A,B,C] and counter 0, a new D
            	// replaces A and counter becomes 1; after index 2 it returns to 0.
            	if (capturedScreenList.Count + 1 > captureLimit) {	
					Destroy (capturedScreenList[counter]);
					capturedScreenList.RemoveAt (counter);
					capturedScreenList.Insert (counter++, texture);
					if (counter > captureLimit - 1) {
						counter = 0;
					}	
				} else {	
					capturedScreenList.Add (texture);				
				}	
            }
    }
    public void SetCaptureLimit (int limit) {
        captureLimit = limit;
    }
    public void SheduleCapture () {	
        shouldCapture = true;
    }
    public static Texture Capture (Rect captureZone, int destX, int destY) {
        Texture2D tex = new Texture2D ((int)captureZone.width, (int)captureZone.height, TextureFormat.RGB24, false);
        // ReadPixels copies from the active render target, so this must run after rendering, as it
        // does from OnPostRender.
        tex.ReadPixels (captureZone, destX, destY, false);
        tex.Apply ();
		return tex;
    }
}
