/*
 * Renders cameras carrying the post effect components and reads back the textures and values left
 * on the supplied materials. Chain builds an EffectsChain from prevAsMain flags and input indices,
 * and ReactionDiffusion puts a ReactionDiffusionReset on a camera beside a 512 square slave camera
 * while the music timeline plays.
 */
using UnityEngine;
using Xunit;

public class RenderingTests {
    static Material[] Chain(params (bool prevAsMain, int[] inputs)[] effects) {
        Material[] materials = new Material[effects.Length];
        object[] fields = new object[effects.Length];
        for (int i = 0; i < effects.Length; ++i) {
            materials[i] = new Material();
            // Anonymous objects stand in for the effect entries; their material, prevAsMain and
            // inputs are set by name, and the materials are returned so tests can read what the
            // render bound.
            fields[i] = new { material = materials[i], effects[i].prevAsMain, effects[i].inputs };
        }
        GameObject camera = new GameObject("camera");
        camera.AddComponent<Camera>();
        Scene.Add<EffectsChain>(camera, new { effects = fields });
        camera.GetComponent<Camera>().Render();
        return materials;
    }

    [Fact]
    public void EffectsChainBlitsEachEffectWithEarlierResultsBound() {
        // Effect 0 reads the 1920 wide screen, effect 1 takes effect 0's output, effect 2 has
        // prevAsMain off and so gets the screen again, and effect 3 takes effect 2's output, with
        // inputs {1, 0} binding effect 1's output as _Input1 and effect 0's output as _Input2.
        Material[] fx = Chain((false, new int[0]), (true, new int[0]), (false, new int[0]), (true, new[] { 1, 0 }));
        Texture screen = fx[0].GetTexture("_MainTex");
        Assert.Equal(1920, screen.width);
        Texture first = fx[1].GetTexture("_MainTex"), third = fx[3].GetTexture("_MainTex");
        Assert.Equal(screen, fx[2].GetTexture("_MainTex"));
        Assert.NotEqual(screen, first);
        Assert.NotEqual(first, third);
        Assert.DoesNotContain(fx[3].GetTexture("_Input1"), new[] { screen, first, third, null });
        Assert.Equal(first, fx[3].GetTexture("_Input2"));
    }

    [Fact]
    public void EffectsChainReleasesResultsNoLaterEffectNeeds() {
        Material[] fx = Chain((false, new int[0]), (true, new int[0]), (false, new int[0]), (true, new int[0]));
        // With no inputs listed, effect 0's output is free once effect 1 has read it, so effect 2
        // writes into the same texture. After the render that texture is back in the temporary
        // pool and is handed out again.
        Assert.Equal(fx[1].GetTexture("_MainTex"), fx[3].GetTexture("_MainTex"));
        Assert.Equal(fx[3].GetTexture("_MainTex"), RenderTexture.GetTemporary(1920, 1080));
    }

    [Fact]
    public void RenderScreenBlitsTheCameraImage() {
        GameObject camera = new GameObject("camera");
        camera.AddComponent<Camera>();
        Material material = new Material();
        Scene.Add<RenderScreen>(camera, new { mtl = material });
        camera.GetComponent<Camera>().Render();
        // The camera image, 1920 wide here, reaches the material as _MainTex.
        Assert.Equal(1920, material.GetTexture("_MainTex").width);
    }

    static (Camera, Material, Material) ReactionDiffusion() {
        Scene.Play();
        Material mtl = new Material(), resetMtl = new Material();
        GameObject slave = new GameObject("slave");
        slave.AddComponent<Camera>().targetTexture = new RenderTexture(512, 512, 0);
        Camera camera = new GameObject("camera").AddComponent<Camera>();
        Scene.Add<ReactionDiffusionReset>(camera.gameObject, new { mtl, mtl2 = new Material(), resetMtl, slave = slave.GetComponent<Camera>() });
        return (camera, mtl, resetMtl);
    }

    [Fact]
    public void ReactionDiffusionStepsWithTheScheduledPreset() {
        var (camera, mtl, resetMtl) = ReactionDiffusion();
        // At 50 seconds nothing is bound yet. At 62 a step runs: the reset material gets a
        // texture, and mtl gets the preset's feed and kill values and a 1080 buffer height.
        Scene.Seek(50);
        camera.Render();
        Assert.Null(mtl.GetTexture("_MainTex"));
        Scene.Seek(62);
        camera.Render();
        Assert.NotNull(resetMtl.GetTexture("_MainTex"));
        Assert.Equal(0.0440f, mtl.GetFloat("_Feed"));
        Assert.Equal(0.0649f, mtl.GetFloat("_KillRate"));
        Assert.Equal(1080, mtl.GetVector("_BufferResolution").y);
    }

    [Fact]
    public void ReactionDiffusionResetsOnANewEntryAndClampsThePreset() {
        var (camera, mtl, resetMtl) = ReactionDiffusion();
        Scene.Seek(62);
        camera.Render();
        // Clearing the reset texture shows whether a later render resets again. At 63 it stays
        // null, and at 70 it is set once more, with preset reading 2 and the same feed as at 62.
        resetMtl.SetTexture("_MainTex", null);
        Scene.Seek(63);
        camera.Render();
        Assert.Null(resetMtl.GetTexture("_MainTex"));
        Scene.Seek(70);
        camera.Render();
        Assert.NotNull(resetMtl.GetTexture("_MainTex"));
        Assert.Equal(2, camera.GetComponent<ReactionDiffusionReset>().preset);
        Assert.Equal(0.0440f, mtl.GetFloat("_Feed"));
    }
}
