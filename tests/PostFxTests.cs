/*
 * Checks that MaterialFactory caches one material per shader listed in Engine.IncludedShaders,
 * throws ArgumentException for any other name, and destroys its materials on Dispose, after which
 * Get builds a fresh one.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class PostFxTests
{
    [Fact]
    public void FactoryCachesIncludedShadersRefusesOthersAndDestroysOnDispose()
    {
        Engine.IncludedShaders.Add("Hidden/Post FX/Bloom");
        var factory = new MaterialFactory();
        var bloom = factory.Get("Hidden/Post FX/Bloom");
        Assert.Equal("PostFX - Bloom", bloom.name);
        Assert.Same(bloom, factory.Get("Hidden/Post FX/Bloom"));
        var e = Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));
        Assert.Equal("Shader not found (Hidden/Post FX/Missing)", e.Message);
        factory.Dispose();
        // Compared with == rather than Assert.Null, since a destroyed engine object compares equal
        // to null while the reference itself remains.
        Assert.True(bloom == null);
        Assert.NotSame(bloom, factory.Get("Hidden/Post FX/Bloom"));
    }
}
