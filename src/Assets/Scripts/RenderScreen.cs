/*
 * Post-processes each camera image by blitting it through the mtl material into the destination.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderScreen : MonoBehaviour {
    [SerializeField] Material mtl;

    void OnRenderImage(RenderTexture src, RenderTexture dst) {
        Graphics.Blit(src, dst, mtl);
    }
}
