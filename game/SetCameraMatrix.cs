/*
 * Before each render, passes this camera's view-to-world rotation to all shaders as the global
 * _ViewToWorld matrix.
 */
using UnityEngine;

public class SetCameraMatrix : MonoBehaviour {

	void OnPreRender() {
        Matrix4x4 viewToWorld = camera.cameraToWorldMatrix;

        // Remove any eye-space translation component.
        viewToWorld.SetColumn(3, new Vector4(0, 0, 0, 1));
        Shader.SetGlobalMatrix("_ViewToWorld", viewToWorld);
    }
}
