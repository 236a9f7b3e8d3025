/*
 * Caches one post-processing Material for each shader name. Get creates the material on first
 * request with Shader.Find and returns the cached instance after that, and Dispose destroys every
 * material it made and empties the cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        /// <summary>
        /// Keyed by the full shader name, so two requests for the same name share one Material.
        /// </summary>
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);

                // An unknown shader name throws instead of caching a null entry, so the same
                // failure shows up again on every later call.
                if (shader == null)
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));

                // The name keeps the text after the last slash: "Hidden/Example/Blur" becomes
                // "PostFX - Blur", and a name with no slash is kept whole because LastIndexOf
                // returns -1. DontSave keeps the material out of saved scenes.
                material = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                    hideFlags = HideFlags.DontSave
                };

                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            foreach (var material in m_Materials.Values)
                GraphicsUtils.Destroy(material);

            // Clearing the cache means a later Get builds a fresh material instead of handing back
            // a destroyed one.
            m_Materials.Clear();
        }
    }
}
