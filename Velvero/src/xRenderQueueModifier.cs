/*
 * Two components give renderers their own material copy with a fixed render queue, created in
 * Start and destroyed in OnDestroy. xRenderQueueModifier handles this object's renderer, falling
 * back to its ParticleSystem's renderer. xRenderQueueModifiers handles every renderer found in
 * children, then the renderer of every child particle system.
 */
using UnityEngine;

namespace Velvero
{
    public class xRenderQueueModifier : xMonoBehaviour
    {
        public int RenderQueue = 10000;
        Material mMaterial;

        void Start()
        {
            Renderer rend = GetComponent<Renderer>();
            if (rend == null)
            {
                ParticleSystem ps = GetComponent<ParticleSystem>();
                if (ps != null) rend = ps.GetComponent<Renderer>();
            }
            if (rend != null)
            {
                // The shared material is copied so that the queue change does not reach other
                // objects using it; this component owns the copy and destroys it in OnDestroy.
                mMaterial = new Material(rend.sharedMaterial);
                mMaterial.renderQueue = RenderQueue;
                rend.material = mMaterial;
            }
        }
        void OnDestroy()
        {
            if (mMaterial != null) Destroy(mMaterial);
        }
    }

    public class xRenderQueueModifiers : xMonoBehaviour
    {
        public int RenderQueue = 10000;
        Material[] mMaterials;

        void Start()
        {
            Renderer[] rends = GetComponentsInChildren<Renderer>();
            ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>();
            // The array has one slot per renderer plus one per particle system; a particle system
            // without a renderer leaves its slot null, because mtlIdx advances either way.
            mMaterials = new Material[rends.Length + pss.Length];

            int mtlIdx = 0;
            for (int i = 0; i < rends.Length; i++)
            {
                mMaterials[mtlIdx] = new Material(rends[i].sharedMaterial);
                mMaterials[mtlIdx].renderQueue = RenderQueue;
                rends[i].material = mMaterials[mtlIdx++];
            }

            for (int i = 0; i < pss.Length; i++)
            {
                Renderer rend = pss[i].GetComponent<Renderer>();
                if (rend != null)
                {
                    mMaterials[mtlIdx] = new Material(rend.sharedMaterial);
                    mMaterials[mtlIdx].renderQueue = RenderQueue;
                    rend.material = mMaterials[mtlIdx];
                }
                mtlIdx++;
            }
        }
        void OnDestroy()
        {
            // Destroy is called for every slot, including the null slots left by particle systems
            // that have no renderer.
            if (mMaterials != null)
                foreach (Material mtl in mMaterials)
                    Destroy(mtl);
        }
    }
}
