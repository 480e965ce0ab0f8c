/*
 * Runs a camera image through an ordered chain of material passes. Each pass except the last
 * renders into a temporary texture the size of src, and the last pass writes to dst. A pass reads
 * either src or the previous pass's result as its main texture, and can bind earlier passes'
 * outputs as extra inputs. After each pass, buffers that no later pass reads are released.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class EffectsChain : MonoBehaviour {

    [System.Serializable]
    struct Effect {
        public Material material;
        public bool prevAsMain;
        public int[] inputs;
    }

    [SerializeField] Effect[] effects = new Effect[0];

    void OnRenderImage(RenderTexture src, RenderTexture dst) {
        List<RenderTexture> rts = new List<RenderTexture>();
        Dictionary<int, int> bufferIndices = new Dictionary<int, int>();

        RenderTexture prev = src;
        for (int e = 0; e < effects.Length; ++e) {
            RenderTexture next = dst;
            if (e != effects.Length - 1) {
                next = RenderTexture.GetTemporary(src.width, src.height);
                // bufferIndices maps an effect index to its texture in rts. Freed entries are
                // removed from this map, but rts keeps its positions.
                bufferIndices[e] = rts.Count;
                rts.Add(next);
            }

            for (int i = 0; i < effects[e].inputs.Length; ++i) {
			    // The i-th input becomes shader property _Input(i+1). For example, inputs {0, 2}
			    // bind effect 0's output to _Input1 and effect 2's output to _Input2, so those
			    // outputs must still be held.
			    effects[e].material.SetTexture("_Input" + (i + 1), rts[bufferIndices[effects[e].inputs[i]]]);
            }
            
            // Without prevAsMain the pass reads the original src instead of the previous pass's
            // result.
            if (!effects[e].prevAsMain) {
            prev = src;
            }
            Graphics.Blit(prev, next, effects[e].material);
            prev = next;

            // Gathers the outputs that later passes still read. The current output counts as
            // needed if any later pass uses prevAsMain.
            List<int> needed = new List<int>();
            for (int u = e + 1; u < effects.Length; ++u) {
                if (effects[u].prevAsMain && !needed.Contains(e)) {
                    needed.Add(e);
                }
                for (int i = 0; i < effects[u].inputs.Length; ++i) {
                    if (needed.Contains(effects[u].inputs[i])) {
                        continue;
                    }
                    needed.Add(effects[u].inputs[i]);
                }
            }
            int[] buffers = new int[bufferIndices.Keys.Count];
            // The keys are copied first because entries are removed from bufferIndices inside the
            // loop.
            bufferIndices.Keys.CopyTo(buffers, 0);
            foreach (int i in buffers) {
                if (needed.Contains(i)) {
                    continue;
                }
                RenderTexture.ReleaseTemporary(rts[bufferIndices[i]]);
                bufferIndices.Remove(i);
            }
        }
    }
}
